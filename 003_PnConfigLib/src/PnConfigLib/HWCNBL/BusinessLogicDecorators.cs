// The business-logic classes the GSD import names in the decoration lists of interface and port
// catalogue entries (GSDImport/ComponentConverters) that the code does not hold: only the types
// stand here, so the import can name them, and an object made from an entry gets none of their
// logic.

namespace PnConfigLib.HWCNBL.PNInterface
{
    internal class PNIrtIFDecentralBL
    {
    }

    internal class PnGsdIFPluggablePortExtensionBL
    {
    }
}

namespace PnConfigLib.HWCNBL.IODevice.ConfigStrategy
{
    internal class PnDeviceConfigStrategy
    {
    }

    internal class PnSharedDeviceConfigStrategy
    {
    }
}

namespace PnConfigLib.HWCNBL.PortBL
{
    internal class PnIrtPortBusinessLogic
    {
    }
}
