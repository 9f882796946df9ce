using System.Globalization;
using System.Linq;
using PnConfigLib.DataModel.AttributeUtilities;
using PnConfigLib.DataModel.PCLObjects;
using PnConfigLib.HWCNBL.Utilities.Network._Enums;

namespace PnConfigLib.HWCNBL.Utilities.Network
{
    /// <summary>
    /// An IPv4 value of a node, kept in the node's attribute as a number (a.b.c.d is
    /// a * 2^24 + b * 2^16 + c * 2^8 + d).
    /// </summary>
    public abstract class IPAddressBase
    {
        protected IPAddressBase(string attributeName, PclObject node)
        {
            AttributeName = attributeName;
            // A missing attribute reads as 0. CheckHost reports that as EmptyAddress, not
            // WrongAddress.
            AsInt64 = node.AttributeAccess.GetAnyAttribute<long>(attributeName, new AttributeAccessCode(), 0);
        }

        /// <summary>
        /// A dotted text that isn't four numbers of 0 to 255 gives -1.
        /// </summary>
        protected IPAddressBase(string attributeName, string address)
        {
            AttributeName = attributeName;
            AsInt64 = Parse(address);
        }

        protected string AttributeName { get; }

        public long AsInt64 { get; }

        /// <summary>
        /// Most significant byte first: 3232235777 gives 192, 168, 1, 1.
        /// </summary>
        public byte[] AsByteArray => new[] { (byte)(AsInt64 >> 24), (byte)(AsInt64 >> 16), (byte)(AsInt64 >> 8), (byte)AsInt64 };

        public bool IsValid => AsInt64 >= 0;

        public bool IsEqual(PclObject node)
        {
            // A node without the attribute reads -1, which matches only an address that failed to
            // parse.
            return node.AttributeAccess.GetAnyAttribute<long>(AttributeName, new AttributeAccessCode(), -1) == AsInt64;
        }

        public override string ToString()
        {
            // An invalid address prints as an empty string.
            return IsValid ? string.Join(".", AsByteArray.Select(part => part.ToString(CultureInfo.InvariantCulture))) : string.Empty;
        }

        internal static long Parse(string address)
        {
            // Null is treated as empty, and gives one part, so -1.
            string[] parts = (address ?? string.Empty).Trim().Split('.');
            if (parts.Length != 4)
            {
                return -1;
            }

            long value = 0;
            foreach (string part in parts)
            {
                // NumberStyles.None rejects signs, spaces and empty parts. Byte rejects values
                // above 255. Leading zeros pass, so "010" is 10.
                if (!byte.TryParse(part, NumberStyles.None, CultureInfo.InvariantCulture, out byte octet))
                {
                    return -1;
                }

                value = (value << 8) | octet;
            }

            return value;
        }

        /// <summary>
        /// The faults of a host address (an address or a router) in a net of the given mask.
        /// </summary>
        internal IPAddressErrorCodes CheckHost(long subnetMask)
        {
            // The order matters: a value that failed to parse is reported before any value check.
            if (!IsValid)
            {
                return IPAddressErrorCodes.WrongAddress;
            }

            if (AsInt64 == 0)
            {
                return IPAddressErrorCodes.EmptyAddress;
            }

            long firstOctet = AsInt64 >> 24;
            if (firstOctet == 127)
            {
                return IPAddressErrorCodes.LoopbackAddress;
            }

            if (firstOctet == 0)
            {
                return IPAddressErrorCodes.DefaultRouteAddress;
            }

            // First octets 224 and above (multicast and reserved) are not host addresses.
            if (firstOctet >= 224)
            {
                return IPAddressErrorCodes.AddressClassInvalid;
            }

            long hostPart = AsInt64 & ~subnetMask & 0xFFFFFFFFL;
            // A mask of 0 skips both host-part checks.
            if (subnetMask != 0 && hostPart == (~subnetMask & 0xFFFFFFFFL))
            {
                return IPAddressErrorCodes.BroadcastAddress;
            }

            if (subnetMask != 0 && hostPart == 0)
            {
                return IPAddressErrorCodes.HostAdresseNull;
            }

            return IPAddressErrorCodes.None;
        }
    }

    public class IPAddress : IPAddressBase
    {
        public IPAddress(PclObject node) : base("NodeIPAddress", node)
        {
        }

        public IPAddress(string address, PclObject node) : base("NodeIPAddress", address)
        {
        }
    }

    public class IPSubnetMask : IPAddressBase
    {
        public IPSubnetMask(PclObject node) : base("NodeIPSubnetMask", node)
        {
        }

        public IPSubnetMask(string mask, PclObject node) : base("NodeIPSubnetMask", mask)
        {
        }

        /// <summary>
        /// A mask is its leading ones, at least 8 of them and a host part of at least two bits.
        /// </summary>
        public bool IsContiguous
        {
            get
            {
                long inverted = ~AsInt64 & 0xFFFFFFFFL;
                return IsValid && (inverted & (inverted + 1)) == 0 && AsInt64 >= 0xFF000000L && AsInt64 <= 0xFFFFFFFCL;
            }
        }
    }

    public class IPDefaultRouterAddress : IPAddressBase
    {
        public IPDefaultRouterAddress(PclObject node) : base("NodeIPDefaultRouterAddress", node)
        {
        }

        public IPDefaultRouterAddress(string address, PclObject node) : base("NodeIPDefaultRouterAddress", address)
        {
        }
    }
}
