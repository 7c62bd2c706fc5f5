namespace Allabex.EOD.Core.Service.Data;

/// <summary>
/// What a step of an exchange gives: the final result, or what the caller must do before the
/// exchange goes on.
/// </summary>
public interface IEodResult
{
}
