using System.Collections.Generic;
using System.Collections;
using PnConfigLib.DataModel.PCLObjects;

namespace PnConfigLib.HWCNBL.Net
{
    /// <summary>
    /// IE Net BL interface
    /// </summary>
    public interface INetIeBusinessLogic : INetBL
    {

        /// <summary>
        /// returns all IP addresses used. Key is IP address and value is netObject
        /// </summary>
        IDictionary GetUsedIPAddresses();

        /// <summary>
        /// returns all IP addresses used except excludedNode. Key is IP address and value is netObject
        /// </summary>
        IDictionary GetUsedIPAddresses(PnConfigLib.DataModel.PCLObjects.Node excludedNode);
    }
}
