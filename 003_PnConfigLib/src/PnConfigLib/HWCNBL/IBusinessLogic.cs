namespace PnConfigLib.HWCNBL
{
    /// <summary>
    /// The business logic of a project object; the project keeps each instance in its list.
    /// </summary>
    public interface IBusinessLogic
    {
    }
}
