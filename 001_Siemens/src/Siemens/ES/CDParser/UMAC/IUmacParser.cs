using App.Users;
using System.Collections.Generic;

namespace Siemens.ES.CDParser.UMAC
{
    /// <summary>
    /// Reads the user list and the role list of a drive from their text forms.
    /// </summary>
    public abstract class IUmacParser
    {
        public abstract List<User> GetUsers();

        public abstract List<Role> GetRoles();

        /// <summary>
        /// The first text holds the user list, the second the role list; an empty text is an
        /// empty list.
        /// </summary>
        public static IUmacParser Parse(string users, string roles)
        {
            return new UmacParserImpl(users, roles);
        }
    }
}
