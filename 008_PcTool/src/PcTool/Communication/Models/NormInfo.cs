namespace PcTool.Communication.Models
{
    /// <summary>
    /// The normalization of a parameter's value, as a parameter description carries it.
    /// </summary>
    public class NormInfo
    {
    }
}
