using Allabex.Core.WebNext.Models.Error;

namespace Allabex.Core.WebNext.Models;

/// <summary>
/// The answer of a client's call that failed (290: an error meant for the user; 500): the error's
/// report, as the controllers document it.
/// </summary>
public class KsAjaxResult : ErrorInformation
{
}
