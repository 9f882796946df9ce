using System;
using System.Globalization;
using System.Reflection;
using PnConfigLib.ConfigReader;
using PnConfigLib.ConfigReader.Configuration;
using PnConfigLib.DataModel.PCLCatalogObjects;
using PnConfigLib.DataModel.PCLObjects;
using PnConfigLib.HWCNBL.Basics;
using PnConfigLib.HWCNBL.Utilities;

namespace PnConfigLib.HWCNBL.PNInterface
{
    /// <summary>
    /// The plain logic of a PROFINET interface, the innermost layer the catalogue's decorations
    /// wrap: the records every interface gives (its identification, PDInterfaceAdjust and the PDIR
    /// subframe data).
    /// </summary>
    internal class PnIoInterfaceBusinessLogic : HwcnBusinessLogic, IInterfaceBusinessLogic
    {
        internal PnIoInterfaceBusinessLogic(Interface pnInterface)
        {
            Interface = pnInterface;
            // Registration happens in the constructor, so every logic object puts its three
            // generic methods on the interface's BaseActions as it is built.
            InitBL();
        }

        public Interface Interface { get; }

        /// <summary>
        /// The interface's logic: this layer, wrapped by each type of the catalogue entry's
        /// decoration list that takes the logic so far; the last one ends up outermost.
        /// </summary>
        internal static IInterfaceBusinessLogic InterfaceBLCreator(Interface pnInterface)
        {
            IInterfaceBusinessLogic returnValue = new PnIoInterfaceBusinessLogic(pnInterface);
            // A catalogue object that is not an InterfaceCatalog, or has no decoration list,
            // leaves this plain layer as the whole logic.
            foreach (Type objType in (pnInterface.PCLCatalogObject as InterfaceCatalog)?.DecorationList ?? new System.Collections.Generic.List<Type>())
            {
                // Only a public or non-public instance constructor taking exactly one
                // IInterfaceBusinessLogic counts; types without one are skipped with no error.
                ConstructorInfo constructor = objType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(IInterfaceBusinessLogic) }, null);
                if (constructor != null)
                {
                    // Each decoration wraps the logic built so far, so the list's order decides
                    // the nesting.
                    returnValue = (IInterfaceBusinessLogic)constructor.Invoke(BindingFlags.Default, null, new object[] { returnValue }, CultureInfo.InvariantCulture);
                }
            }

            return returnValue;
        }

        public void Configure(IConfigInterface xmlDeviceInterface)
        {
            // With no configuration, a null interface reference ID is passed on.
            FillGeneralAttributes(Interface, null, xmlDeviceInterface?.InterfaceRefID);
        }

        public void Configure(IConfigInterface xmlDeviceInterface, SyncDomainType syncDomainType)
        {
            // This layer does not use the sync domain type.
            Configure(xmlDeviceInterface);
        }

        public void InitBL()
        {
            Interface.BaseActions.RegisterMethod(Constants.Methods.GetBlockIdentifications.Name, GenericMethodGetBlockIdentifications);
            Interface.BaseActions.RegisterMethod(Constants.Methods.GetPDInterfaceAdjust.Name, GenericMethodGetPDInterfaceAdjust);
            Interface.BaseActions.RegisterMethod(Constants.Methods.GetPdirSubframeData.Name, GenericMethodGetPdirSubframeData);
        }

        private void GenericMethodGetBlockIdentifications(IMethodData methodData)
        {
            byte[] block = ConfigUtility.GetBlockIdentifications(Interface);
            // The block is stored even when null; the return value tells the caller whether one
            // was built.
            methodData.Arguments[Constants.Methods.GetBlockIdentifications.PNIdentificationBlockEntry] = block;
            methodData.ReturnValue = block != null;
        }

        private void GenericMethodGetPDInterfaceAdjust(IMethodData methodData)
        {
            // The second result of the block builder is dropped here.
            methodData.ReturnValue = ConfigUtility.GetPDInterfaceAdjustBlock(Interface, out bool _);
        }

        private void GenericMethodGetPdirSubframeData(IMethodData methodData)
        {
            methodData.ReturnValue = ConfigUtility.GetPDIRSubframeData(Interface);
        }
    }
}
