using PnConfigLib.DataModel.PCLObjects;

namespace PnConfigLib.HWCNBL
{
    /// <summary>
    /// The business logic of a controller station; the compiler builds one output tree per
    /// instance.
    /// </summary>
    internal class CentralDeviceBL : IBusinessLogic
    {
        public CentralDeviceBL(CentralDevice centralDevice)
        {
            CentralDevice = centralDevice;
        }

        public CentralDevice CentralDevice { get; }
    }
}
