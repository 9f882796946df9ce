/*
 * Ways a node gets its IP settings. None is -1, and the unnumbered members count on from Project =
 * 0 (DHCP 1 up to ViaIoController 4). The two names at the end are aliases. An unset field
 * defaults to 0, so it reads as Project, not None.
 */
namespace PnConfigLib.HWCNBL.Constants.AttributeValues
{
    public enum NodeIPConfiguration
    {
        None = -1,
        Project = 0,
        DHCP,
        Application,
        Other,
        ViaIoController,
        IPConfiguredInProject = Project,
        PnRouterPassingActivated = ViaIoController
    }
}
