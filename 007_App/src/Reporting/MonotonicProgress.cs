namespace Reporting
{
    /// <summary>Hands on only rising percentages, so a progress bar never steps back.</summary>
    public sealed class MonotonicProgress
    {
        private readonly Siemens.ES.OmsPlus.IProgress progress;
        private int last = -1;

        public MonotonicProgress(Siemens.ES.OmsPlus.IProgress progress)
        {
            this.progress = progress;
        }

        public void Update(byte percent)
        {
            if (percent <= last)
                return;
            last = percent;
            progress?.Report(percent);
        }
    }
}
