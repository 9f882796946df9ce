namespace Siemens.ES.OmsPlus
{
    /// <summary>Progress of a long transfer in percent.</summary>
    public interface IProgress
    {
        void Report(byte percent);
    }
}
