using PnConfigLib.ConfigReader.Configuration;
using PnConfigLib.DataModel.AttributeUtilities;
using PnConfigLib.DataModel.PCLObjects;

namespace PnConfigLib.HWCNBL
{
    /// <summary>
    /// The base of the business logic of interfaces and ports: it takes over what the
    /// configuration gives an object in general and in its parameter records.
    /// </summary>
    internal abstract partial class HwcnBusinessLogic : IBusinessLogic
    {
        /// <summary>
        /// The configured name, else the default name, and the comment where one is given.
        /// </summary>
        protected static void FillGeneralAttributes(PclObject pclObject, GeneralType general, string defaultName)
        {
            string name = string.IsNullOrEmpty(general?.Name) ? defaultName : general.Name;
            pclObject.AttributeAccess.AddAnyAttribute("Name", name ?? string.Empty);
            if (general?.Comment != null)
            {
                pclObject.AttributeAccess.AddAnyAttribute("Comment", general.Comment);
            }
        }
    }
}
