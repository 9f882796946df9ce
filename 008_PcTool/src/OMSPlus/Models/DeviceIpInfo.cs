/*
 * Groups two ParamInfo entries, each created empty when the object is built.
 */
namespace OMSPlus.Models
{
    public class DeviceIpInfo
    {
        public ParamInfo NAME_OF_STATION { get; set; } = new ParamInfo();
        public ParamInfo IP_ADDRESS { get; set; } = new ParamInfo();
    }
}
