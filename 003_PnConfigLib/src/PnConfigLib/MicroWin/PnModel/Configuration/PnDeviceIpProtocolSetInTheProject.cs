/*
 * XML model of an IP address and subnet mask, both written as elements.
 */
using System;

namespace PnConfigLib.MicroWin.PnModel.Configuration
{
    [Serializable]
    public class PnDeviceIpProtocolSetInTheProject
    {
        public string IpAddress { get; set; }

        public string SubnetMask { get; set; }
    }
}
