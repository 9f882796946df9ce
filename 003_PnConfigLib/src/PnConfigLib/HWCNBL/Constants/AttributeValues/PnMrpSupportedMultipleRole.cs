namespace PnConfigLib.HWCNBL.Constants.AttributeValues
{
    /// <summary>
    /// The MRP roles an interface can hold at once, numbered as <see cref="PnMrpRole"/>.
    /// </summary>
    internal enum PnMrpSupportedMultipleRole
    {
        Manager = 0x01,
        Client = 0x02,
        ManagerAuto = 0x04
    }
}
