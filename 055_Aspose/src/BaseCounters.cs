/*<COMPILE_THIS>*/
internal abstract class BaseCounters
{

    /// <summary>
    /// Both counters start at zero, since no constructor assigns them.
    /// </summary>
    internal int FirstCount;
    internal int SecondCount;

    protected BaseCounters()
    {
    }
}
/*</COMPILE_THIS>*/
