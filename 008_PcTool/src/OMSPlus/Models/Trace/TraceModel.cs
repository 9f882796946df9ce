using System.Collections.Generic;

namespace OMSPlus.Models.Trace
{
    /// <summary>
    /// Holds the trigger, the signal list and the timing values for one trace recording. Trigger,
    /// Signals and RecordingCycle can only be replaced inside this assembly, while the other values
    /// are open to any caller.
    /// </summary>
    public class TraceConfig
    {
        /// <summary>
        ///     Reads or sets the trigger of the TraceService. 
        /// </summary>
        public TraceTrigger Trigger { get; internal set; } 

        /// <summary>
        ///     Reads or sets Signals of the TraceService.
        /// </summary>
        public List<DriveDataAddressStructure> Signals { get; internal set; }

        /// <summary>
        ///     Reads or sets Recording time of the TraceService.
        /// </summary>
        public double RecordingTime { get; set; }

        /// <summary>
        ///     Reads the recording cycle.
        /// </summary>
        public double RecordingCycle { get; internal set; }

        /// <summary>
        ///     Reads or sets the name of the TraceConfiguration.
        /// </summary>
        public string Name { get; set; } = string.Empty;

        /// <summary>
        ///     Reads or sets the tact cycle of the TraceService.
        /// </summary>
        public double BaseTactCycle { get; set; }

        /// <summary>
        ///     Reads or sets the cycle factor of the TraceService.
        /// </summary>
        public int CycleFactor { get; set; }

        /// <summary>
        ///     The constructor.
        /// </summary>
        public TraceConfig()
        {
            // Created here so that a new config never has a null trigger and callers can set
            // trigger fields straight away.
            Trigger = new();

            // Starts as an empty list, so a new config records no signals until some are added.
            Signals = new();
        }
    }
    
    /// <summary>
    /// Holds the trigger signal and its condition. Which threshold, bound or bit field applies is
    /// left to the code that reads Condition.
    /// </summary>
    public class TraceTrigger
    {
        /// <summary>
        ///     Reads or sets the Trigger signal of the TraceService.
        /// </summary>
        public DriveDataAddressStructure Signal { get; set; }

        /// <summary>
        ///     Reads or sets the Trigger condition.
        /// </summary>
        public Enums.Trace.TriggerConditions Condition { get; set; }

        /// <summary>
        ///     Reads or sets the Trigger Delay.
        /// </summary>
        public double Delay { get; set; }

        /// <summary>
        ///     Reads or sets the Trigger Threshold.
        /// </summary>
        public double Threshold { get; set; }

        /// <summary>
        ///     Reads or sets the Trigger Upper threshold.
        /// </summary>
        public double UpperThreshold { get; set; }

        /// <summary>
        ///     Reads or sets the Trigger Lower threshold.
        /// </summary>
        public double LowerThreshold { get; set; }

        /// <summary>
        ///     Reads or sets the Trigger bit mask.
        /// </summary>
        public int BitMask { get; set; }

        /// <summary>
        ///     Reads or sets the Trigger bit pattern.
        /// </summary>
        public int BitPattern { get; set; }
    }

}
