/*
 * Gives a class its XML tag, or marks a property as a child element or a nested node.
 */
using System;

namespace PnConfigLib.Compiler
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property)]
    internal class SerializationPropertiesAttribute : Attribute
    {
        public bool IsParent { get; set; }
        public string Tag { get; set; }
    }
}
