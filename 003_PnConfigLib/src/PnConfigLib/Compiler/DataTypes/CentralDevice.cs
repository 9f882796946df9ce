/*
 * Wraps a central-device data-model object as a project-tree node. GenerateChildren adds one
 * controller interface submodule node and then one controller port node per port of that
 * interface, and each of these expands its own children straight away. Compile may add a central
 * data-records variable and then hands off to the base class, which compiles every child.
 * GenerateChildren must therefore run before Compile, or only this node's own variable is
 * produced.
 */
using System.Collections.Generic;
using PnConfigLib.Compiler.DataTypes.Interfaces;
using ClassRid = PnConfigLib.Compiler.DataTypes.CompilerConstants.ClassRid;
using PnConfigLib.DataModel.PCLObjects;
using HWCNBL = PnConfigLib.HWCNBL;
using CfgRead = PnConfigLib.ConfigReader.ListOfNodes;
using CompilerConstants = PnConfigLib.Compiler.DataTypes.CompilerConstants;
using Constants = PnConfigLib.HWCNBL.Constants;

namespace PnConfigLib.Compiler.DataTypes
{
    internal class CentralDevice : ProjectTreeNodeBase
    {
        public CentralDevice(DataModel.PCLObjects.CentralDevice centralDevice)
        {
            Name = HWCNBL.Utilities.AttributeUtilities.GetName(centralDevice);
            ClassRID = ClassRid.CentralDevice;
            s_CentralDeviceObject = centralDevice;
        }

        public override void GenerateChildren()
        {
            // The interface node is added before the port nodes, so it comes first in ChildNodes
            // and is compiled first.
            ChildNodes.Add(GeneratePNInterface());
            ChildNodes.AddRange(GeneratePortModules());
        }
        private IProjectTreeNode GeneratePNInterface()
        {
            var cdInterface = s_CentralDeviceObject.GetInterface();
            var controllerInterfaceSubmodule = new ControllerInterfaceSubmodule(cdInterface);
            controllerInterfaceSubmodule.GenerateChildren();

            return controllerInterfaceSubmodule;
        }
        private List<ControllerPortSubmodule> GeneratePortModules()
        {
            var generatedPortModules = new List<ControllerPortSubmodule>();
            var cdInterface = s_CentralDeviceObject.GetInterface();
            foreach (var port in cdInterface.GetPorts())
            {
                var controllerPortModule = new ControllerPortSubmodule(port);
                controllerPortModule.GenerateChildren();
                generatedPortModules.Add(controllerPortModule);
            }

            return generatedPortModules;
        }
        public override void Compile()
        {
            // If the device has no InterfaceType attribute, the value falls back to Windows.
            var pnInterfaceType = s_CentralDeviceObject.AttributeAccess.GetAnyAttribute<CfgRead.PNDriverInterfaceEnum>("InterfaceType", new DataModel.AttributeUtilities.AttributeAccessCode(), CfgRead.PNDriverInterfaceEnum.Windows);
            var cdFwVersion = s_CentralDeviceObject.GetCentralDeviceFwVersion();

            // The data-records variable is added only for a Custom interface type or a firmware
            // version above Version2. For a Windows interface at Version2 or lower, this node adds
            // no variables of its own.
            if (pnInterfaceType == CfgRead.PNDriverInterfaceEnum.Custom || cdFwVersion > HWCNBL.Constants.AttributeValues.FwVersion.Version2)
                Variables.Add(CompileUtility.GetDataRecordsConfCentral(s_CentralDeviceObject));

            // Runs after this node's own variable is added, so the children are compiled after it.
            base.Compile();
        }
        /// <summary>
        /// The device is kept in this field, not in the inherited PCLObject, which stays null for
        /// this node.
        /// </summary>
        private readonly global::PnConfigLib.DataModel.PCLObjects.CentralDevice s_CentralDeviceObject;
    }
}
