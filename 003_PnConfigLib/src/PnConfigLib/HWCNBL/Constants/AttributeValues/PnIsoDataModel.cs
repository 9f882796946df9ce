/*
 * Isochronous data models 1 to 3. None = 0 is the default of an unset field.
 */
namespace PnConfigLib.HWCNBL.Constants.AttributeValues
{
    public enum PnIsoDataModel
    {
        None = 0,
        Model1 = 1,
        Model2 = 2,
        Model3 = 3
    }
}
