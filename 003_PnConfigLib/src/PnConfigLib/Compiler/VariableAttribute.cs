/*
 * Marks a List<IVariable> property whose items are serialized as variable elements.
 */
using System;

namespace PnConfigLib.Compiler
{
    [AttributeUsage(AttributeTargets.Property)]
    internal class VariableAttribute : Attribute
    {
    }
}
