/*
 * Resolves macro text into a list of function descriptions. The text is prepared and deserialized,
 * and when its first function is MacroExecuter or Macro, the user setting named by its object and
 * property parameters is read and resolved the same way. This repeats until a list that does not
 * start with a macro is reached. ParamValue then reads a parameter from one such function.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Webservice.Client;
using Allabex.Core.Utils;

namespace Allabex.WebNext.Core;

public static class UtilsFunction
{
    /// <summary>
    /// Вернуть список функций, в виде объекта, если в строке макрос
    /// </summary>
    /// <param name="strMacro">Строка, возможно содержащая макрос</param>
    /// <param name="userSession">Сессия</param>
    /// <param name="settingsProxy">Свойства пользователя</param>
    /// <param name="cancellationToken"></param>
    /// <returns>Функции</returns>
    public static async Task<System.Collections.Generic.List<FunctionsFunction>> FunctionList(string strMacro, UserSession userSession, IProxy<SettingsAdapter> settingsProxy, CancellationToken cancellationToken = default)
    {
        // Returns null for empty text, for text that does not deserialize into a list, and for a
        // list with no items.
        if (string.IsNullOrEmpty(strMacro)) { return null; }

        var macro = MacroUtils.PrepareMacroDeclaration(strMacro);
        Functions functions = Functions.Deserialize(macro);
        if (functions?.Items == null) { return null; }
        if (functions.Items.Length == 0) { return null; }

        FunctionsFunction function = functions.Items[0];
        if (!Utils.IsStringsEqual(function.Name, "MacroExecuter") && !Utils.IsStringsEqual(function.Name, "Macro")) { return functions.Items.ToList(); }

        // First throws when the macro has no object or property parameter.
        var strObject = function.Param.First(p => Utils.IsStringsEqual(p.Name, "object")).Value;
        var strProp = function.Param.First(p => Utils.IsStringsEqual(p.Name, "property")).Value;
        string result = await UsersSettings.GetValueAsync(userSession, settingsProxy, strObject, strProp, cancellationToken);

        // Recurses on the stored setting; a setting identical to the macro that read it returns null.
        if (Utils.IsStringsEqual(result, strMacro)) { return null; }
        return await FunctionList(result, userSession, settingsProxy, cancellationToken);
    }

    public static string ParamValue(FunctionsFunction functionsFunction, string paramNames)
    {
        if (Utils.IsStringEmpty(paramNames)) { return string.Empty; }
        if (functionsFunction == null) { return string.Empty; }

        // Names are tried in the given order and the first one with a non-empty value wins.
        // Matching is exact and case-sensitive, and only the whole list is trimmed, so "a, b"
        // looks up " b" with its space.
        string[] nm = paramNames.Trim().Split(',');
        foreach (var t in nm)
        {
            FunctionsFunctionParam pr = functionsFunction.Param.ToList().Find(p => p.Name == t);
            if (pr != null && !Utils.IsStringEmpty(pr.Value)) { return pr.Value; }
        }
        return string.Empty;
    }
}
