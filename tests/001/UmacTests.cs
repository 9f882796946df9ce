using System;
using System.IO;
using System.Linq;
using App.Users;
using Siemens.ES.CDParser.UMAC;
using Xunit;

namespace Tests.Part001
{
    public class UmacTests
    {
        [Fact]
        public void UsersAndRolesAreParsedAndWrittenBack()
        {
            var roster = new UserRoster();
            roster.Users.Add(new User("anna", new[] { "Admin", "Viewer" }));
            roster.Users.Add(new User("bob", new string[0]));
            var roles = new RoleList();
            // Read from an empty text, the list holds no roles before the two are added.
            roles.ReadRolesFromText("");
            roles.Roles.Add(new Role("Admin", new byte[] { 1, 2, 9 }));
            roles.Roles.Add(new Role("Viewer", new byte[] { 1 }));
            string usersText = roster.ToBinaryString();
            string rolesText = roles.Serialize();

            var parser = IUmacParser.Parse(usersText, rolesText);

            Assert.Equal(new[] { "anna", "bob" }, parser.GetUsers().Select(u => u.Name));
            Assert.Equal(new[] { "Admin", "Viewer" }, parser.GetUsers()[0].Roles);
            Assert.Empty(parser.GetUsers()[1].Roles);
            Assert.Equal(new[] { "Admin", "Viewer" }, parser.GetRoles().Select(r => r.Name));
            Assert.Equal(new byte[] { 1, 2, 9 }, parser.GetRoles()[0].Privileges);

            var readRoster = new UserRoster();
            readRoster.ReadFromText(usersText);
            var readRoles = new RoleList();
            readRoles.ReadRolesFromText(rolesText);
            // Reading and writing again reproduces both texts exactly.
            Assert.Equal(usersText, readRoster.ToBinaryString());
            Assert.Equal(rolesText, readRoles.Serialize());
            Assert.Equal(new[] { "Admin", "Viewer" }, readRoster.FindRoles("anna"));
            // An unknown user gives an empty role list, not an exception.
            Assert.Empty(readRoster.FindRoles("carl"));
            Assert.True(readRoles.HasPrivilege("Admin", (byte)ePrivilegeType.ManageUsersAndRoles));
            Assert.False(readRoles.HasPrivilege("Viewer", (byte)ePrivilegeType.ManageUsersAndRoles));
            // Role names match case-sensitively, so "admin" is not "Admin".
            Assert.False(readRoles.HasPrivilege("admin", 1));
        }

        [Fact]
        public void RoleRecordIsReadFromItsByteLayout()
        {
            // count 1; field 1; name "Ops" (length 3); 2 privileges: 5, 12
            byte[] record = { 1, 0, 1, 0, 0, 0, 3, 0, (byte)'O', (byte)'p', (byte)'s', 2, 5, 12 };
            string text = string.Join(" ", record.Select(Table.ByteText));

            // Lower-case byte text parses the same as the table's own form.
            var role = Assert.Single(IUmacParser.Parse("", text.ToLowerInvariant()).GetRoles());

            Assert.Equal("Ops", role.Name);
            Assert.Equal(new byte[] { 5, 12 }, role.Privileges);
        }

        [Fact]
        public void EmptyTextsAreEmptyListsAndBrokenTextsThrow()
        {
            // An empty user text and a null role text both give empty lists.
            var parser = IUmacParser.Parse(string.Empty, null);
            Assert.Empty(parser.GetUsers());
            Assert.Empty(parser.GetRoles());

            var roster = new UserRoster();
            roster.Users.Add(new User("anna", new[] { "Admin" }));
            string usersText = roster.ToBinaryString();
            // Only the first three tokens are kept, so reading runs out before the record ends.
            string truncated = string.Join(" ", usersText.Split(' ').Take(3));

            Assert.Throws<EndOfStreamException>(() => IUmacParser.Parse(truncated, ""));
            // A token that is not a byte is a format error, not an end of data.
            Assert.Throws<FormatException>(() => IUmacParser.Parse(usersText + " ?", ""));
        }
    }
}
