namespace Allabex.Calculator.Functions
{
    /// <summary>
    /// A function the formulas of a print template call by name, e.g. {UPPER(name)}: it gets the
    /// values of the marks named as its arguments and gives the text put in their place.
    /// </summary>
    public interface IFunctionBase
    {
        /// <summary>
        /// Name the formulas call the function by (compared ignoring case).
        /// </summary>
        string Name { get; }

        object Calculate(object[] arguments);
    }
}
