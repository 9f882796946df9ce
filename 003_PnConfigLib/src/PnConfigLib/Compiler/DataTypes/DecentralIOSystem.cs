/*
 * Represents the controller's IO system in the compile tree. GenerateChildren builds one
 * headmodule node for each decentral participant, sorted by station number, and expands each node
 * before adding it. Compile then adds the system's RID, logical address and IO system parameters.
 */
using System.Collections.Generic;
using System.Linq;
using PnConfigLib.Compiler.DataTypes.Interfaces;
using PnConfigLib.Compiler.DataTypes.Variable;
using PnConfigLib.DataModel.PCLObjects;
using PnConfigLib.HWCNBL.Utilities;

namespace PnConfigLib.Compiler.DataTypes
{
    internal class DecentralIOSystem : ProjectTreeNodeBase
    {
        public DecentralIOSystem(IOSystem ioSystem)
        {
            Name = AttributeUtilities.GetName(ioSystem);
            ClassRID = CompilerConstants.ClassRid.IOSystem;
            PCLObject = ioSystem;
        }

        private List<IODeviceHeadmodule> GenerateIODevices()
        {
            List<IODeviceHeadmodule> deviceHeadmodules = new List<IODeviceHeadmodule>();
            IOSystem pclIoSystem = (IOSystem)PCLObject;

            // A null or empty participant list leaves the system with no device children.
            List<PnIod> participants = pclIoSystem.GetParticipants();
            if (participants != null && participants.Count > 0)
            {
                // 65508 fix in CTT: number headmodules must be sequentially in the CTT, -> task 39948
                participants = participants.OrderBy(x => x.AttributeAccess.GetAnyAttribute<int>("PnStationNumber", new DataModel.AttributeUtilities.AttributeAccessCode(), 0)).ToList();

                foreach (PnIod pnIod in participants)
                {
                    // Participants whose device is not a DecentralDevice are skipped and get no
                    // node.
                    if (!(pnIod.GetDevice() is DecentralDevice))
                    {
                        continue;
                    }

                    IODeviceHeadmodule node = new IODeviceHeadmodule((DecentralDevice)pnIod.GetDevice());
                    // Each headmodule builds its own subtree here, so one call expands the whole
                    // IO system.
                    node.GenerateChildren();
                    deviceHeadmodules.Add(node);
                }
            }

            return deviceHeadmodules;
        }

        public override void GenerateChildren()
        {
            ChildNodes.AddRange(GenerateIODevices());
        }

        public override void Compile()
        {
            Variables.Add(CompileUtility.GetRID((IOSystem)PCLObject));
            Variables.Add(CompileUtility.GetLaddr(PCLObject));
            Variables.Add(CompileUtility.GetIoSysParamConfig((IOSystem)PCLObject));
            base.Compile();
        }
    }
}
