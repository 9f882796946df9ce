using System.Collections.Generic;
using System.Linq;

namespace Siemens.ES.CDParser.UMAC
{
    /// <summary>
    /// One role of the role list: the name and its privileges (ePrivilegeType values as bytes).
    /// </summary>
    public class Role
    {
        public Role(string name, IEnumerable<byte> privileges)
        {
            Name = name;
            Privileges = privileges;
        }

        public string Name { get; }

        public IEnumerable<byte> Privileges { get; }

        /// <summary>
        /// True when the role holds the privilege.
        /// </summary>
        internal bool HasPrivilege(byte privilege)
        {
            return Privileges.Contains(privilege);
        }
    }
}
