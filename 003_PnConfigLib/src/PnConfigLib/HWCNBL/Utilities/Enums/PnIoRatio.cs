/*
 * Each value packs the left number into the high 16 bits and the right one into the low bits:
 * SevenToOne is 7*65536+1 = 458753, and OneToSeven is 65536+7 = 65543.
 */
namespace PnConfigLib.HWCNBL.Utilities.Enums
{
    public enum PnIoRatio
    {
        None = 0,
        OneToZero = 65536,
        SevenToOne = 458753,
        ThreeToOne = 196609,
        OneToOne = 65537,
        OneToThree = 65539,
        OneToSeven = 65543,
        ZeroToOne = 1
    }
}
