/*
 * Names the XML attribute that receives the marked property's value.
 */
using System;

namespace PnConfigLib.Compiler
{
    [AttributeUsage(AttributeTargets.Property)]
    internal class TagAttributeAttribute : Attribute
    {
        public string TagAttributeName { get; set; }
    }
}
