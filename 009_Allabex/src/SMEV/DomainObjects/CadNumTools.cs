namespace Allabex.SMEV.DomainObjects;

/// <summary>
/// Cadastral number helpers.
/// </summary>
public static class CadNumTools
{
    /// <summary>
    /// Splits a cadastral number "district:area:quarter:number" into the cadastral quarter (all
    /// but the last part) and the object's own number (the last part): "77:01:0001001:10" gives
    /// "77:01:0001001" and "10". A number without ':' is its own end and has no quarter.
    /// </summary>
    public static void ParseCadNum(string cadNum, out string kvCadNum, out string endCadNum)
    {
        int index = cadNum.LastIndexOf(':');
        kvCadNum = index < 0 ? null : cadNum.Substring(0, index);
        endCadNum = index < 0 ? cadNum : cadNum.Substring(index + 1);
    }
}
