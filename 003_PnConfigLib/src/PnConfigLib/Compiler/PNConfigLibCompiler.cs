using System.Collections.Generic;
using System.Xml.Linq;
using PnConfigLib.Compiler.DataTypes;

namespace PnConfigLib.Compiler
{
    /// <summary>
    /// Compiles the generated trees, one per controller, into their output documents.
    /// </summary>
    internal class PNConfigLibCompiler
    {
        /// <summary>
        /// Compiles each tree (its children must be generated), then serializes them all; the
        /// documents are keyed by the central device id.
        /// </summary>
        internal IDictionary<string, XDocument> Run(List<HwConfiguration> hwConfigurations)
        {
            foreach (HwConfiguration hwConfiguration in hwConfigurations)
            {
                hwConfiguration.Compile();
            }

            return CompileOutputSerializer.Serialize(hwConfigurations);
        }
    }
}
