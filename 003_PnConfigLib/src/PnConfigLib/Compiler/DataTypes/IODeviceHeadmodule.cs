using PnConfigLib.Compiler.DataTypes.Variable;
using PnConfigLib.DataModel.PCLObjects;
using PnConfigLib.HWCNBL.Utilities;
using System.Collections.Generic;
using System.Linq;

namespace PnConfigLib.Compiler.DataTypes
{
    /// <summary>
    /// One IO device; network parameters come first, then its lean modules.
    /// </summary>
    internal class IODeviceHeadmodule : ProjectTreeNodeBase
    {
        private DecentralDevice DecentralDevice { get; }

        /// <summary>
        /// Written as a GSDMLFile element from this property, never as a nested node.
        /// </summary>
        [SerializationProperties(Tag = "GSDMLFile", IsParent = false)]
        public string GsdFileName
        {
            get
            {
                // HWCCT-174: no version attribute, if empty
                // 63278 - don't write version attribute in serialized output: ids which are not part of the gsd file e.g. MAC or IP
                DataModel.AttributeUtilities.AttributeAccessCode accessCode = new DataModel.AttributeUtilities.AttributeAccessCode();
                string gsdmlFileName = DecentralDevice.AttributeAccess.GetAnyAttribute<string>("GSDFileName", accessCode, "");
                // Returns an empty string on a failed read or missing value, so the element is
                // always present and never null.
                if (accessCode.IsOkay && !string.IsNullOrEmpty(gsdmlFileName))
                {
                    return gsdmlFileName;
                }
                return "";
            }
        }

        public IODeviceHeadmodule(DecentralDevice headmodule)
        {
            Name = AttributeUtilities.GetName(headmodule);
            ClassRID = CompilerConstants.ClassRid.IODevice;
            DecentralDevice = headmodule;
            PCLObject = headmodule;
        }

        private List<IODeviceModuleLean> GenerateDeviceLeanModules()
        {
            List<IODeviceModuleLean> modules = new List<IODeviceModuleLean>();

            // 65507 fix in CTT: intermediate modules with only subslots in the list of submodules are ignored. -> task 39948
            // the relevant module with all submodules is found via position (slot number - subslot number) of the subslot (it is an explicit
            // generated module node under the decentral device).

            // At first the explicit modules are filtered out via the shared io assignment on NL. Explicit modules are not needed for the
            // serialized data.
            if (DecentralDevice.GetElements().Any(element => element.AttributeAccess.GetAnyAttribute<uint>("SharedIoAssignment", new DataModel.AttributeUtilities.AttributeAccessCode(), 0u) == 0))
            {
                IODeviceModuleLean node = new IODeviceModuleLean(DecentralDevice);
                node.GenerateChildren();
                modules.Add(node);
            }

            foreach (Module module in DecentralDevice.GetModules())
            {
                // At first the explicit modules are filtered out via the shared io assignment on NL. Explicit modules are not needed for the
                // serialized data.
                if (module.AttributeAccess.GetAnyAttribute<uint>("SharedIoAssignment", new DataModel.AttributeUtilities.AttributeAccessCode(), 0u) == 0)
                {
                    IODeviceModuleLean node = new IODeviceModuleLean(module);
                    node.GenerateChildren();
                    modules.Add(node);
                }
            }

            return modules;
        }

        private IODeviceNetworkParameters GenerateNetworkParameters()
        {
            IODeviceNetworkParameters networkParameters = new IODeviceNetworkParameters(DecentralDevice);
            return networkParameters;
        }

        public override void GenerateChildren()
        {
            ChildNodes.Add(GenerateNetworkParameters());
            ChildNodes.AddRange(GenerateDeviceLeanModules());
        }

        public override void Compile()
        {
            // The station number key is read from the PnIOD of the interface, not from the device
            // itself.
            Variables.Add(CompileUtility.GetKey(DecentralDevice.GetInterface().PnIOD, CompilerConstants.Keys.StationNumber));
            Variables.Add(CompileUtility.GetDeactivatedConfig((DecentralDevice)PCLObject));
            Variables.Add(CompileUtility.GetLaddr(PCLObject));
            // A device whose logic gives no device parameters has none in the output.
            var ioDevParamConfig = CompileUtility.GetIoDevParamConfig(DecentralDevice);
            if (ioDevParamConfig != null)
            {
                Variables.Add(ioDevParamConfig);
            }

            base.Compile();
        }
    }
}
