/*
 * Declares an empty Adapter class with no members or behaviour.
 */
namespace OMSPlus.Enums.EPOS
{
    public class Adapter
    {
    }
}
