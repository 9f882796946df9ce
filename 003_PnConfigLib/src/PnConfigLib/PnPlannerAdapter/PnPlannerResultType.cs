namespace PnConfigLib.PnPlannerAdapter
{
    /// <summary>
    /// This enumeration defines all possible IrtData result codes of PN Planner
    /// </summary>
    internal enum PnPlannerResultType
    {
        /// <summary>
        /// PnPlanner operates without problems
        /// </summary>
        Successful = 0,

        /// <summary>
        /// PnPlanner reported a serious system error - reason is unknown
        /// </summary>
        SystemError = 2,

        /// <summary>
        /// PnPlanner reported a serious algorithm error - reason is unknown
        /// </summary>
        AlgorithmError = 3,

        /// <summary>
        /// PnPlanner encountered too much topologies - only one topology is allowed
        /// </summary>
        MoreThanOneIsland = 4,

        /// <summary>
        /// PnPlanner detected problems in the uploaded model. Change the toplogy or combine frames
        /// </summary>
        ToolChangerError = 5,

        /// <summary>
        /// PnPlanner could not find any IRT messages to retrieve. Create at least one send message within a switch port that will reach an uplinked controller
        /// </summary>
        NoMessagesToSend = 6,

        /// <summary>
        /// PnPlanner recognized a redundant IRT frame. Redundancy cannot be handled
        /// </summary>
        RedundantMessageFound = 7,

        /// <summary>
        /// PnPlanner logs at least one packgroup - sending and receiving frames may differ in their PDPortdataIRT subslots
        /// </summary>
        PackgroupsFound = 8
    }
}
