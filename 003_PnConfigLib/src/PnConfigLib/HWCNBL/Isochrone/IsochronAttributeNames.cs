namespace PnConfigLib.HWCNBL.Isochrone
{
    /// <summary>
    /// Names of the attributes the isochronous checks read from an IO system.
    /// </summary>
    internal static class IOXML
    {
        internal const string s_PositionNumber = Constants.AttributeNames.PositionNumber;
    }

    internal static class S7GpattrID
    {
        internal const string s_Name = Constants.AttributeConstants.Name;
    }

    internal static class IOStaGUIAttr
    {
        /// <summary>
        /// The process image partitions assigned to the IO system, by number.
        /// </summary>
        internal const string s_AssignedPipNumbers = "AssignedPipNumbers";
    }
}
