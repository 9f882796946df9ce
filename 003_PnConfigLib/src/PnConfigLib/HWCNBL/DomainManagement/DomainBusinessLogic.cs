using System.Collections.Generic;
using System.Linq;
using PnConfigLib.DataModel.PCLObjects;
using PnConfigLib.HWCNBL.Utilities;

namespace PnConfigLib.HWCNBL.DomainManagement
{
    /// <summary>
    /// The business logic common to sync and MRP domains: the domain object, its name and its
    /// participants split into IO controller and IO device interfaces.
    /// </summary>
    public abstract class DomainBusinessLogic : IBusinessLogic
    {
        public PclObject PCLObject { get; protected set; }

        public string DomainName => AttributeUtilities.GetName(PCLObject);

        /// <summary>
        /// The participating interfaces; a domain that keeps none has none.
        /// </summary>
        protected virtual IEnumerable<Interface> DomainParticipants => (PCLObject as MrpDomain)?.Participants ?? (PCLObject as SyncDomain)?.GetInterfaces() ?? Enumerable.Empty<Interface>();

        public List<Interface> IOControllerInterfaces => DomainParticipants.Where(participant => participant.PnIOC != null).ToList();

        public List<Interface> IODeviceInterfaces => DomainParticipants.Where(participant => participant.PnIOD != null).ToList();
    }
}
