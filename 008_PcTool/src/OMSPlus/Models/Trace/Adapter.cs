/*
 * Declares an empty Adapter class with no members or behaviour.
 */
namespace OMSPlus.Models.Trace
{
    public class Adapter
    {
    }
}
