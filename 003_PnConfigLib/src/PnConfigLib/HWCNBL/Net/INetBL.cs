using PnConfigLib.DataModel.PCLObjects;

namespace PnConfigLib.HWCNBL.Net
{
    /// <summary>
    /// Declaration of network (subnet) business logic methods
    /// </summary>
    public interface INetBL
    {
        /// <summary>
        /// The visual subnet domain object - comes from parent network domain
        /// </summary>
        Subnet Subnet { get; }

        /// <summary>
        /// Network type. Subnet type in case of subnet domain object.
        /// </summary>
        int NetType { get; }
    }
}
