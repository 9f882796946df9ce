/*
 * Stores one name and value pair as strings, through plain get and set accessors with no checks.
 * DeviceIpInfo uses two of these pairs.
 */
namespace OMSPlus.Models
{
    public class ParamInfo
    {
        private string _Name;
        private string _Value;

        public string Name
        {
            get
            {
                return this._Name;
            }

            set
            {
                this._Name = value;
            }
        }

        public string Value
        {
            get
            {
                return this._Value;
            }

            set
            {
                this._Value = value;
            }
        }
    }
}
