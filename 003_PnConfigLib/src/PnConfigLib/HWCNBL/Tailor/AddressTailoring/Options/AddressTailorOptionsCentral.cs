using PnConfigLib.Consistency;
using PnConfigLib.DataModel.AttributeUtilities;
using PnConfigLib.DataModel.PCLObjects;
using PnConfigLib.HWCNBL.Constants;
using PnConfigLib.HWCNBL.Utilities.AddressTailor;

namespace PnConfigLib.HWCNBL.Tailor.AddressTailoring.Options
{
    /// <summary>
    /// The address tailoring of an IO system, as its IO controller interface has it (the
    /// interface given, else the controller of the IO system given).
    /// </summary>
    internal class AddressTailorOptionsCentral
    {
        public AddressTailorOptionsCentral(IOSystem ioSystem, Interface controllerInterface)
        {
            Interface controller = controllerInterface ?? ioSystem?.PnIoc?.ParentObject as Interface;
            AddressTailoringEnabled = AddressTailorUtility.IsAddressTailoringEnabledIoControllerInterfaceStartObject(controller);
            IoSystemController = new ControllerConsistency(controller);
        }

        public bool AddressTailoringEnabled { get; }

        public IAddressTailoringConsistency IoSystemController { get; }

        /// <summary>
        /// Tailoring is switched on only where the controller's description supports it.
        /// </summary>
        private class ControllerConsistency : IAddressTailoringConsistency
        {
            private readonly Interface m_Controller;

            public ControllerConsistency(Interface controller)
            {
                m_Controller = controller;
            }

            public void CheckConsistency()
            {
                if (m_Controller != null && !m_Controller.AttributeAccess.GetAnyAttribute("PnIoAddressTailoring", new AttributeAccessCode(), false))
                {
                    ConsistencyLogger.Log(ConsistencyType.PN, LogSeverity.Error, m_Controller, ConsistencyConstants.XML_AddressTailoringActivatedButNotSupported, Utilities.AttributeUtilities.GetName(m_Controller));
                }
            }
        }
    }
}
