using System;
using System.Security.Cryptography;
using System.Text;
using ParameterValues;

namespace App.ParameterBlocks
{
    /// <summary>
    /// 哈希计算
    /// </summary>
    internal static class HashExtensions
    {
        #region Hash相关方法

        /// <summary>
        /// 计算对象的哈希
        /// </summary>
        /// <param name="hash"></param>
        /// <param name="wayToCalcHash"></param>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static int CombineHash<T>(this int hash, T wayToCalcHash)
        {
            // Multiplies by the prime 397 and XORs, so the order of combining matters; null
            // contributes 0. unchecked lets the product wrap instead of throwing.
            return unchecked(((hash * 397) ^ (wayToCalcHash?.GetHashCode() ?? 0)));
        }

        /// <summary>
        /// 获取没有随机化的唯一性哈希值 
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        // ReSharper disable once UnusedMember.Global
        public static string HashSha512(string source)
        {
            // Encoding.Default depends on the system code page, so the same string can hash
            // differently on other machines.
            byte[] bytes = Encoding.Default.GetBytes(source);
            StringBuilder sb = new StringBuilder();

            using (SHA512 sha = SHA512.Create())
            {
                foreach (byte b in sha.ComputeHash(bytes))
                {
                    // Each byte is formatted with the same format string and appended in order,
                    // giving one text of all 64 digest bytes.
                    sb.Append(b.ToString(StringTable.GetString15()));
                }
            }

            string str = sb.ToString();
            return str;
        }

        /// <summary>
        /// Hash比较
        /// </summary>
        /// <param name="hashCode1"></param>
        /// <param name="hashCode2"></param>
        /// <returns></returns>
        // ReSharper disable once UnusedMember.Global
        public static bool EqualsIgnoreCase(string hashCode1, string hashCode2)
        {
            // Ordinal, case-insensitive comparison, so hex digests in upper and lower case match.
            return StringComparer.OrdinalIgnoreCase.Compare(hashCode1, hashCode2) == 0;
        }

        #endregion
    }
}
