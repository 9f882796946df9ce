/*
 * Allow-or-reject access outcomes, with allow as zero, the default.
 */
namespace OMSPlus.Enums
{
    public enum UMACPrivileges
    {
        UMAC_ALLOW = 0,
        UMAC_REJECT = 1,
        /// <summary>
        /// Alias of UMAC_ALLOW with the same value, so comparisons cannot tell the two apart.
        /// </summary>
        UMAC_PRIVILEGED = UMAC_ALLOW
    }
}
