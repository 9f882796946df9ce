namespace PnConfigLib.Gsd.Interpreter.Common
{
    /// <summary>
    /// The order and release data of a submodule.
    /// </summary>
    public class SubmoduleStructureElement
    {
        /// <summary>
        /// Reads the values once; the get-only properties keep them even if the submodule's data
        /// changes later.
        /// </summary>
        internal SubmoduleStructureElement(ModuleObject submodule)
        {
            OrderNumber = submodule.Info.OrderNumber;
            IdentNumber = submodule.IdentNumber;
            HardwareRelease = submodule.Info.HardwareRelease;
            SoftwareRelease = submodule.Info.SoftwareRelease;
            InfoText = submodule.Info.InfoText;
        }

        public string OrderNumber { get; }

        public uint IdentNumber { get; }

        public string HardwareRelease { get; }

        public string SoftwareRelease { get; }

        public string InfoText { get; }
    }
}
