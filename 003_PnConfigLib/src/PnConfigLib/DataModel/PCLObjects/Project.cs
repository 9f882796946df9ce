using System.Collections.Generic;
using PnConfigLib.HWCNBL;
using PnConfigLib.HWCNBL.Constants;

namespace PnConfigLib.DataModel.PCLObjects
{
    /// <summary>
    /// The project a run configures, with the business logic of its objects.
    /// </summary>
    public class Project : PclObject
    {
        public Project(string name)
        {
            AttributeAccess.AddAnyAttribute(AttributeConstants.Name, name);
        }

        public List<IBusinessLogic> BusinessLogicList { get; } = new List<IBusinessLogic>();
    }
}
