namespace PnConfigLib.HWCNBL.Utilities.Network._Enums
{
    using System;


    /// <summary>
	/// Definiton of IP address errors
	/// </summary>
	[Flags]
	public enum IPAddressErrorCodes
    {
        /// <summary>
        /// Bit 0 is allways GOOD!
        /// </summary>
        None = 0,

        /// <summary>
        /// Address is general wrong
        /// </summary>
        WrongAddress = 1,
        
        /// <summary>
        /// Address is NULL
        /// </summary>
        EmptyAddress = 2,
        
        /// <summary>
        /// Address is too long
        /// </summary>
        AddressTooLong = 3,
        
        /// <summary>
        /// Address is a loopback address
        /// </summary>
        LoopbackAddress = 4,
        
        /// <summary>
        /// Default router is same as address
        /// </summary>
        DefaultRouterSameAsAddress = 5,
        
        /// <summary>
        /// Default router net is pointing at an other net as address
        /// </summary>
        DefaultRoutersNetOtherThenAddressesNet = 6,

        /// <summary>
        /// Subnetmask is wrong
        /// </summary>
        WrongSubnetMask = 7,

        /// <summary>
        /// Address range is not allowed
        /// </summary>
        NotAllowedAddressRange = 8,

        /// <summary>
        /// Address class invalid
        /// </summary>
        AddressClassInvalid = 9,

        /// <summary>
        /// Address is a broadcast address (all host bits in 
        /// address and subnet mask set)
        /// </summary>
        BroadcastAddress = 10,

        /// <summary>
        /// address is a default route
        /// </summary>
        DefaultRouteAddress = 11,

        /// <summary>
        /// Plausibility check on address uniqueness failed
        /// </summary>
        AddressNotUnique = 12,

        /// <summary>
        /// Plausibility check on non subnetted address host address null failed
        /// </summary>
        HostAdresseNull = 13,

        /// <summary>
        /// Plausibility check on non subnetted address net address null failed
        /// </summary>
        NetAddressNull = 14,

        /// <summary>
        /// Plausibility check on subnetted address address different subnet failed
        /// </summary>
        AddressDifferentSubnet = 15
    }
}
