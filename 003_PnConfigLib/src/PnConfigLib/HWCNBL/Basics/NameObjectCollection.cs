using System.Collections.Generic;

namespace PnConfigLib.HWCNBL.Basics
{
    /// <summary>
    /// Values by name; a name that isn't there reads as null.
    /// </summary>
    public class NameObjectCollection : Dictionary<string, object>
    {
        public new object this[string name]
        {
            get { return TryGetValue(name, out object value) ? value : null; }
            set { base[name] = value; }
        }

        /// <summary>
        /// The names, in the order they were added.
        /// </summary>
        public string[] AllKeys => System.Linq.Enumerable.ToArray(Keys);
    }
}
