using System.Collections.Generic;
using PnConfigLib.DataModel.AttributeUtilities;
using PnConfigLib.HWCNBL.Constants.AttributeValues;

namespace PnConfigLib.DataModel.PCLObjects
{
    public partial class PclObject
    {
        /// <summary>
        /// The IO address ranges of the object.
        /// </summary>
        public List<DataAddresses.DataAddress> DataAddresses { get; } = new List<DataAddresses.DataAddress>();

        /// <summary>
        /// The object's name after its device's name.
        /// </summary>
        internal string GetSubmoduleNameWithContainer()
        {
            return HWCNBL.Utilities.AttributeUtilities.GetSubmoduleNameWithContainer(this);
        }

        internal string GetName()
        {
            return HWCNBL.Utilities.AttributeUtilities.GetName(this);
        }

        internal string GetNameWithContainer()
        {
            return GetSubmoduleNameWithContainer();
        }

        /// <summary>
        /// The sync role of an IO connector (the PnIoc or PnIod of an interface).
        /// </summary>
        internal PnIrtSyncRole GetAdjustedSyncRole()
        {
            return HWCNBL.Utilities.PnAttributeUtility.GetAdjustedSyncRole(this);
        }

        /// <summary>
        /// Whether the object is shared with another IO controller (its SharedIoAssignment).
        /// </summary>
        internal SharedIoAssignment GetSharedAccess()
        {
            return (SharedIoAssignment)AttributeAccess.GetAnyAttribute<uint>("SharedIoAssignment", new AttributeAccessCode(), (uint)SharedIoAssignment.None);
        }
    }
}
