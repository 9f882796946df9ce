using System.Security;

namespace App.ParameterBlocks
{
    internal static class SecureStringConverter
    {
        /// <summary>Null gives an empty SecureString.</summary>
        internal static SecureString ToSecureString(string value)
        {
            SecureString secure = new SecureString();
            foreach (char c in value ?? string.Empty)
            {
                secure.AppendChar(c);
            }
            // Made read-only so no holder of the returned string can append to it or clear it.
            secure.MakeReadOnly();
            return secure;
        }
    }
}
