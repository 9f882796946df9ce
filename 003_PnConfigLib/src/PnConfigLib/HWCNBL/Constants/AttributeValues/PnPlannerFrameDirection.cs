namespace PnConfigLib.HWCNBL.Constants.AttributeValues
{
    /// <summary>
    /// Defines the direction of the PN frame
    /// </summary>
    public enum PnPlannerFrameDirection
    {
        /// <summary>
        /// InputFrame is 0, so it is also the default value of this type.
        /// </summary>
        InputFrame = 0,
        OutputFrame = 1
    }
}
