using System.Collections.Generic;
using PnConfigLib.HWCNBL.DomainManagement;

namespace PnConfigLib.DataModel.PCLObjects
{
    public partial class MrpDomain
    {
        internal MrpDomainBusinessLogic MrpDomainBusinessLogic { get; set; }

        /// <summary>
        /// The interfaces with a ring instance in this domain.
        /// </summary>
        public List<Interface> Participants { get; } = new List<Interface>();
    }
}
