using PnConfigLib.DataModel.PCLObjects;
using PnConfigLib.HWCNBL.Utilities.AddressTailor;

namespace PnConfigLib.HWCNBL.Tailor.AddressTailoring
{
    /// <summary>
    /// Whether a port's partner block is left to address tailoring: the name of station of the
    /// partner is then set later, not taken from the project.
    /// </summary>
    internal class PartnerPortBlocksAddressTailorLogic
    {
        private readonly Port m_Port;
        private readonly Interface m_PartnerInterface;

        public PartnerPortBlocksAddressTailorLogic(Port port, Interface partnerInterface)
        {
            m_Port = port;
            m_PartnerInterface = partnerInterface;
        }

        internal bool HasToTailorPartnerPortBlock()
        {
            return AddressTailorUtility.IsAddressTailoringEnabledforInterface(m_PartnerInterface)
                || AddressTailorUtility.IsAddressTailoringEnabledforInterface(m_Port.GetInterfaceOfPort());
        }
    }
}
