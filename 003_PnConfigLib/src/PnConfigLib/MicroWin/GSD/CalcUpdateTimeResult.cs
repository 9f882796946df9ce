/*
 * Carries the outcome of an update-time calculation: a validity flag, one uint/float pair, a list
 * of such pairs, and a SendClockFactor.
 */
using System.Collections.Generic;

namespace PnConfigLib.MicroWin.GSD
{
    public class CalcUpdateTimeResult
    {
        public bool IsValid { get; set; }

        // Selector, UpdateTime
        public KeyValuePair<uint, float> UpdateTime { get; set; }

        public List<KeyValuePair<uint, float>> Selector { get; set; }

        public SendClockFactor TimeProperties { get; set; }

    }
}
