using System.Collections.Generic;

namespace Siemens.ES.CDParser.UMAC
{
    /// <summary>
    /// One user of the user list: the name and the names of the roles given to it.
    /// </summary>
    public class User
    {
        public User(string name, string[] roles)
        {
            Name = name;
            Roles = roles;
        }

        public string Name { get; }

        public IEnumerable<string> Roles { get; }
    }
}
