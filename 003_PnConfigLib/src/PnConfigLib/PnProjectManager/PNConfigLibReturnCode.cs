
namespace PnConfigLib.PnProjectManager
{
    /// <summary>
    /// Return code of the C# api calls into the PnConfigLib dll.
    /// </summary>
    public enum PNConfigLibReturnCode
    {
        /// <summary>
        /// Api call was unsuccessfully:
        /// (1) the project could not be read
        /// </summary>
        Initial,
        /// <summary>
        /// Api call was successfully
        /// (1) the project could be read
        /// </summary>
        Success,
        /// <summary>
        /// Api call was successfully: 
        /// (1) the project could be read but no real time relations or no OPC device can be found
        /// </summary>
        SuccessWithWarning,
        /// <summary>
        /// Api call was unseccessfully:
        /// (1) if a frame definiton is incorret (undefined device)
        /// (2) no controller could be found
        /// (3) no switches can be found
        /// </summary>
        Failure
    }
}
