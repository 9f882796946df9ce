using Siemens.ES.CDParser.UMAC;
using System.Collections.Generic;

namespace App.Users
{
    internal sealed class UmacParserImpl : IUmacParser
    {
        private readonly UserRoster userRoster = new UserRoster();
        private readonly RoleList roleList = new RoleList();

        /// <summary>
        /// Both texts are read once, at construction; GetUsers and GetRoles return what was read
        /// then.
        /// </summary>
        public UmacParserImpl(string users, string roles)
        {
            userRoster.ReadFromText(users);
            roleList.ReadRolesFromText(roles);
        }

        public override List<User> GetUsers()
        {
            return userRoster.Users;
        }

        public override List<Role> GetRoles()
        {
            return roleList.Roles;
        }
    }
}
