/*
 * Declares two empty classes, both named Adapter, in separate namespaces.
 */
namespace Siemens.MC.TAurus.Services.Connectors.OMSP.Model
{
    public class Adapter
    {
     }
 }
 

namespace Siemens.MC.TAurus.Services.Connectors.OMSP.Model.SX3.Enums
{
    public class Adapter
    {
    }
}
