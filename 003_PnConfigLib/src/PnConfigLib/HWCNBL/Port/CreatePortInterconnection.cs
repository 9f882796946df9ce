/*
 * String constants for port interconnection: the call's Name, the partner port, its cable data and
 * the return value. CableData's value is "PartnerPortCableData".
 */
namespace PnConfigLib.HWCNBL.PortBL
{
    internal static class CreatePortInterconnection
    {
        public const string CableData = "PartnerPortCableData";
        public const string Name = "CreatePortInterconnection";
        public const string PartnerPort = "PartnerPort";
        public const string RetValue = "RetValue";
    }
}
