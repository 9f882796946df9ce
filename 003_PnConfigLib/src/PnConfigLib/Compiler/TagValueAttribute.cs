/*
 * Marks the property whose non-null value becomes the element's text.
 */
using System;

namespace PnConfigLib.Compiler
{
    [AttributeUsage(AttributeTargets.Property)]
    internal class TagValueAttribute : Attribute
    {
    }
}
