using PnConfigLib.HWCNBL.DomainManagement;

namespace PnConfigLib.DataModel.PCLObjects
{
    public partial class SyncDomain
    {
        /// <summary>
        /// The business logic of the domain, set when it is made.
        /// </summary>
        public SyncDomainBusinessLogic SyncDomainBusinessLogic { get; set; }
    }

    public partial class Interface
    {
        /// <summary>
        /// The highest RT class of the frames the planner gave the interface.
        /// </summary>
        internal HWCNBL.Constants.AttributeValues.PnRtClass GetRtClassfromFrameDataList()
        {
            return HWCNBL.Utilities.ConfigUtility.GetRtClassfromFrameDataList(this);
        }
    }
}
