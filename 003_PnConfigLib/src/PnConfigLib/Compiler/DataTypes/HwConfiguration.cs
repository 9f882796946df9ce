/*
 * Root node of one controller's compile tree; it holds the controller logic that the serializer
 * uses to key the output. GenerateChildren adds the controller station first and the IO system
 * second, each fully expanded.
 */
using PnConfigLib.Compiler.DataTypes.Interfaces;
using PnConfigLib.HWCNBL;
using System.Collections.Generic;

namespace PnConfigLib.Compiler.DataTypes
{
    internal class HwConfiguration : ProjectTreeNodeBase
    {
        /// <summary>
        /// Serialize reads Controller.CentralDevice.Id as the key of this tree's XML document.
        /// </summary>
        public CentralDeviceBL Controller { get; }

        public HwConfiguration(CentralDeviceBL centralDevice)
        {
            Name = CompilerConstants.HwConfigurationName;
            ClassRID = CompilerConstants.ClassRid.HwConfiguration;
            ChildNodes = new List<IProjectTreeNode>();
            Variables = new List<IVariable>();
            // The root has no model object of its own.
            PCLObject = null;
            Controller = centralDevice;
        }

        public override void GenerateChildren()
        {
            ChildNodes.Add(GeneratePNDriverStation());
            // HWCCT-731: generate IoSystem independent if it contains IoDevices
            ChildNodes.Add(GenerateIOSystem());
        }

        private IProjectTreeNode GeneratePNDriverStation()
        {
            CentralDevice driver = new CentralDevice(Controller.CentralDevice);
            driver.GenerateChildren();
            return driver;
        }

        private IProjectTreeNode GenerateIOSystem()
        {
            // Follows the central device's interface to its IO controller and on to that
            // controller's IO system.
            DataModel.PCLObjects.Interface iFace = Controller.CentralDevice.GetInterface();
            DataModel.PCLObjects.PnIoc pnIoc = iFace.PnIOC;
            DataModel.PCLObjects.IOSystem pclIoSystem = pnIoc.IOSystem;
            DecentralIOSystem ioSys = new DecentralIOSystem(pclIoSystem);
            ioSys.GenerateChildren();
            return ioSys;
        }
    }
}
