// The business-logic classes the GSD import names in the decoration lists of interface and port
// catalogue entries (GSDImport/ComponentConverters). Their logic comes with the business-logic
// framework (IFDecorator, PortDecorator), which is not in the build yet; until then only the types
// stand here, so the import can name them, and an object made from an entry gets none of their
// logic. PNMrpPortBL has its own file in Port/, out of the build until that framework is there:
// this declaration goes when that file comes in.

namespace PnConfigLib.HWCNBL.PNInterface
{
    internal class PnIoInterfaceBusinessLogic
    {
    }

    internal class PnIoInterfaceDecentralBusinessLogic
    {
    }

    internal class PNIrtIFDecentralBL
    {
    }

    internal class PnGsdIFPluggablePortExtensionBL
    {
    }

    internal class PnMrpInterfaceBusinessLogic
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

    internal class PNMrpPortBL
    {
    }
}
