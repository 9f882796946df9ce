/*
 * Names five communication processor types as plain enum values.
 */
namespace CommunicationSettings.CPUtils
{
    public enum ProfibusCPType
    {
        /// <summary>
        /// Values are implicit, 0 through 4, so reordering changes them.
        /// </summary>
        CP5711,
        CP5612,
        CP5613,
        CP5611,
        CP5622
    }
}
