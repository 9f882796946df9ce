namespace PnConfigLib.Gsd.Interpreter.Common
{
    /// <summary>
    /// The frame class values of the frame data.
    /// </summary>
    internal static class FrameClassEnumProperty
    {
        /// <summary>
        /// Isochronous real-time frames (class 3), planned into the red, orange, reserved or green
        /// periods, or sent unsynchronized.
        /// </summary>
        public const long RedGreenOrangeIrtT3OrangeReservedUnsynchronized = 3;
    }

    /// <summary>
    /// The direction of a frame, seen from the IO controller.
    /// </summary>
    internal static class FrameDirectionEnumProperty
    {
        /// <summary>
        /// Received by the controller: an input frame, sent by an IO device.
        /// </summary>
        public const byte RxFrame = 0;

        /// <summary>
        /// Sent by the controller: an output frame, received by IO devices.
        /// </summary>
        public const byte TxFrame = 1;
    }
}
