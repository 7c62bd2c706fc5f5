namespace Allabex.DWH2.Dynamic.Core.Utils
{
    /// <summary>
    /// Gives the value of an argument by its key when an expression is translated (in calculation mode: the column expression).
    /// </summary>
    public interface ISimpleValueProvider
    {
        object GetValue(string key);
    }
}
