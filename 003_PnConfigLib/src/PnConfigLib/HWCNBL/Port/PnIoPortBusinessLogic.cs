using PnConfigLib.Consistency;
using PnConfigLib.DataModel.AttributeUtilities;
using PnConfigLib.HWCNBL.Basics;
using PnConfigLib.HWCNBL.Common;
using PnConfigLib.HWCNBL.Tailor.MachineTailoring.Options;
using PnConfigLib.HWCNBL.Utilities.Enums;
using PnConfigLib.DataModel.PCLObjects;

namespace PnConfigLib.HWCNBL.PortBL
{
	/// <summary>
	/// Business Logic for IO-controller port
	/// </summary>
	internal class PnIoPortBusinessLogic : PortDecorator
	{
        /// <summary>
		/// Constructor, which can be used for unit testing.
		/// </summary>
		/// <param name="decoratedPort">The decorated port type.</param>
		public PnIoPortBusinessLogic(IPortBL decoratedPort)
			: base(decoratedPort)
		{
			// Decoration runs in the constructor, so the decorated port's own init has already run
			// and its attributes exist.
			InitBL();
		}

        #region Initialisation
		/// <summary>
		/// Initializes all attributes and actions for the decorated port interface.
		/// </summary>
		public override void InitBL()
		{
			InitAttributes();
			InitActions();
		}

        /// <summary>
        /// Initializes all attributes for the decorated port interface.
        /// </summary>
        protected void InitAttributes()
        {
            // Every port wrapped by this decorator starts with the programmable peer flag off.
            Port.AttributeAccess.AddAnyAttribute<bool>("PnIoProgrammablePeer", false);
        }

        /// <summary>
        /// Initializes all actions for the decorated port interface.
        /// </summary>
        private void InitActions()
        {
            // This check is registered on the same port as the base checks and adds to them.
            ConsistencyManager.RegisterConsistencyCheck(Port, ConsistencyCheckPortProgrammablePeer);
        }
        #endregion

		#region consistency check methods
		/// <summary>
		/// This function registers all available consistency checks of decorated objects.
		/// </summary>
		private void ConsistencyCheckPortProgrammablePeer()
		{
            ProgrammablePeerConsistencyChecker.CheckPdevConsistency(Port);
		}
		#endregion
    }
}
