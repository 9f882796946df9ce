namespace Siemens.ES.DataHandler
{
    using AcxFileHelpers;
    using Siemens.ES.OmsPlus;
    using System.Collections.Generic;

    /// <summary>
    /// Provides static methodes for reading data from ACX files within ZIP files.
    /// </summary>
    public abstract class IFileInterface
    {
        /// <summary>
        /// Read all entries of a group
        /// </summary>
        /// <param name="zipFilePath">path of the zip file</param>
        /// <param name="acxFileName">name of an acx file within the zip file (e.g. config.acx)</param>
        /// <param name="groupName">e.g. for reading entry from 'SuCon' path for example group name is 'SuCon'</param>
        /// <param name="constName">Name of a const, e.g. 'Value'</param>
        public static List<string> ReadGroupData(string zipFilePath, string acxFileName, string groupName, string constName)
        {
            return AcxFileAccess.ReadGroupValues(zipFilePath, acxFileName, groupName, constName);
        }

        /// <summary>
        /// Use this method if you are not sure if you parameter is no array
        /// and you want to have the guarantee that you parameter is casted
        /// to the according c# data type. 
        /// </summary>
        /// <param name="zipFilePath">path of the zip file</param>
        /// <param name="acxFileName">name of an acx file within the zip file (e.g. config.acx)</param>
        /// <param name="parameterList">List of parameters we want to read</param>
        public static IEnumerable<IParameterAccess> ReadParameters(
            string zipFilePath,
            string acxFileName,
            List<IParameter> parameterList)
        {
            return AcxFileAccess.ReadParameterValues(zipFilePath, acxFileName, parameterList);
        }
    }
}

namespace AcxFileHelpers
{
    using AcxParserWrapper;
    using Siemens.ES.OmsPlus;
    using System.Collections.Generic;
    using System.Xml.Linq;

    /// <summary>
    /// Derives from IFileInterface so that the static entry points of the public class can call
    /// into this internal type, and it exposes no instance state of its own.
    /// </summary>
    internal sealed class AcxFileAccess : Siemens.ES.DataHandler.IFileInterface
    {
        /// <summary>
        /// Each call opens the zip and parses the ACX file again, so reading several groups from
        /// one backup repeats the full load every time.
        /// </summary>
        public static List<string> ReadGroupValues(string zipFilePath, string acxFileName, string groupName, string constName)
        {
            // The document is loaded fully into memory before any lookup happens, so a missing zip
            // or a missing entry fails here and never in the XPath step.
            XDocument xdoc = AcxTool.LoadAcxFromZip(zipFilePath, acxFileName);
            // Returns one string for each matching element, in document order, and an empty list
            // when the group or const is absent.
            return AcxXmlHelper.ReadValueList(xdoc, groupName, constName);
        }

        /// <summary>
        /// Casting happens eagerly inside the helper, so the sequence returned here is already a
        /// filled list and not a deferred query.
        /// </summary>
        public static IEnumerable<IParameterAccess> ReadParameterValues(
            string zipFilePath,
            string acxFileName,
            List<IParameter> parameterList)
        {
            // The same zip loading as for group reads, so the rules for missing files and entries
            // are identical.
            XDocument xdoc = AcxTool.LoadAcxFromZip(zipFilePath, acxFileName);
            // One unreadable parameter fails the whole call; no partial result comes back.
            return AcxXmlHelper.ReadParameters(xdoc, parameterList);
        }
    }
}
