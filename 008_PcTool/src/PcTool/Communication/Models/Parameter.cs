namespace PcTool.Communication.Models
{
    /// <summary>
    /// DataModel for GridControl representing a single row of the Parameter list.
    /// </summary>
    public class Parameter
    {
        /// <summary>
        /// Parameter flags.
        /// </summary>
        public object? Flags
        {
            get => flags;
            set
            {
                // Compares references, since the value is typed as object. A boxed value that is
                // equal to the current one but is a separate object will still be assigned.
                if (flags != value)
                {
                    flags = value;
                }
            }
        }
        public Description Description { get; set; }

        /// <summary>
        /// Backing field for Flags. It can hold a value of any type, or null.
        /// </summary>
        object? flags;
    }
}
