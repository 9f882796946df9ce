using System.Collections.ObjectModel;

namespace PcTool.Communication.Models
{
    /// <summary>
    /// Model for GridControl Tree Represents Parameter Group.
    /// </summary>
    public class ParameterGroup
    {
        /// <summary>
        /// Base Parameter.
        /// </summary>
        public Parameter BaseParameter { get; set; }

        /// <summary>
        /// Sub Parameters.
        /// </summary>
        public ObservableCollection<Parameter> SubParameters { get; set; }

        /// <summary>
        /// Expandability.
        /// </summary>
        public bool IsExpanded { get; set; }
    }
    /// <summary>
    /// Represents a Parameter group element.
    /// </summary>
    public class ParamGroupInfo
    {
        /// <summary>
        /// group name.
        /// </summary>
        public string? Text { get; set; }

        /// <summary>
        /// sub GroupParameters.
        /// </summary>
        public ObservableCollection<GroupParameter>? Children { get; set; }

        /// <summary>
        /// Sub Parameters.
        /// </summary>
        public ObservableCollection<Parameter> GroupParameters { get; set; }
    }
    /// <summary>
    /// Has the same shape as ParamGroupInfo and can nest itself through Children to build a group
    /// tree of any depth.
    /// </summary>
    public class GroupParameter
    {
        /// <summary>
        /// group name.
        /// </summary>
        public string? Text { get; set; }

        /// <summary>
        /// sub GroupParameters.
        /// </summary>
        public ObservableCollection<GroupParameter>? Children { get; set; }

        /// <summary>
        /// Sub Parameters.
        /// </summary>
        public ObservableCollection<Parameter> GroupParameters { get; set; }
    }

}
