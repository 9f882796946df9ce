namespace PnConfigLib.MicroWin.PnModel.Configuration
{
    /// <summary>
    /// How the Ti and To times of an isochronous device are set.
    /// </summary>
    public enum PnDeviceIsochronousModeTiTo
    {
        Automatic,
        Manual
    }
}
