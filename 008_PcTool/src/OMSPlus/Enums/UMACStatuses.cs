/*
 * State of access control, with Unavailable as the zero default, then disabled and enabled.
 */
namespace OMSPlus.Enums
{
    public enum UMACStatuses
    {
        Unavailable = 0,
        UMAC_DISABLED = 1,
        UMAC_ENABLED = 2
    }
}
