using PnConfigLib.HWCNBL.Constants.AttributeValues;
using PnConfigLib.HWCNBL.Utilities.Network;
namespace PnConfigLib.HWCNBL.NodeBL
{
	/// <summary>
    /// Node business logic interface
	/// </summary>
    internal interface INodeIeBusinessLogic : INodeBusinessLogic
    {
		/// <summary>
		/// IP configuration
		/// </summary>
		NodeIPConfiguration IPConfiguration { get; set; }

        /// <summary>
        /// IP instance
        /// </summary>
        IPAddress IPAddress { get; }

        /// <summary>
        /// Subnet instance
        /// </summary>
        IPSubnetMask IPSubnetMask { get; }

        /// <summary>
        /// Defaultrouter instance
        /// </summary>
        IPDefaultRouterAddress IPDefaultRouterAddress { get; }

        /// <summary>
        /// Value of "IP protocol used" property
        /// </summary>
        bool IPProtocolUsed { get; }

        /// <summary>
        /// Is IP configured in project
        /// </summary>
        bool IsIPConfiguredInProject { get; }

		/// <summary>
		/// Value of "DefaultRouterAddress used" property
		/// </summary>
		bool IPDefaultRouterAddressUsed { get; }

        /// <summary>
        /// Is object a controller node
        /// </summary>
        bool IsControllerNode { get; }

        /// <summary>
        /// Is object a device node
        /// </summary>
        bool IsDeviceNode { get; }
    }
}
