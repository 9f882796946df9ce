namespace Interpreter.Gsd.GSDMLCtrl
{
    /// <summary>
    /// Marks a catalogue node that names the installed description it comes from.
    /// </summary>
    public interface IGsdNamedNode
    {
    }
}
