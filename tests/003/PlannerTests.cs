using System.Security.Cryptography;
using System.Text;
using PnConfigLib.HWCNBL.Utilities;
using Xunit;

namespace Tests003Planner
{
    public class PlannerTests
    {
        /// <summary>
        /// The sync domain's UUID hash goes through the advapi32 stand-in: the same name gives the
        /// same 16 bytes, the MD5 of its ASCII text; another name another value.
        /// </summary>
        [Fact]
        public void Md5OfASyncDomainNameComesFromTheStandInAndIsStable()
        {
            const string Text = "010009608Sync-Domain_1";
            Assert.True(MD5Encryptor.Encrypt(Text, out byte[] first));
            Assert.True(MD5Encryptor.Encrypt(Text, out byte[] second));
            Assert.Equal(MD5.HashData(Encoding.ASCII.GetBytes(Text)), first);
            Assert.Equal(first, second);
            Assert.True(MD5Encryptor.Encrypt("010009608Sync-Domain_2", out byte[] other));
            Assert.NotEqual(first, other);
        }
    }
}
