using PnConfigLib.HWCNBL.Basics;

namespace PnConfigLib.DataModel.AttributeUtilities
{
    /// <summary>
    /// A named call to a method an object's business logic registered, with its arguments and its
    /// result.
    /// </summary>
    public class MethodData : IMethodData
    {
        public NameObjectCollection Arguments { get; } = new NameObjectCollection();

        public string Name { get; set; }

        public object ReturnValue { get; set; }
    }
}

namespace PnConfigLib.DataModel.AttributeUtilities
{
    /// <summary>
    /// A method a business logic registers under a name.
    /// </summary>
    public delegate void MethodCallback(HWCNBL.Basics.IMethodData methodData);
}
