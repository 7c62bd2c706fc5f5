namespace Allabex.Core.WebNext.Models;

/// <summary>
/// Buttons a report extension module adds to the report screen.
/// </summary>
public class ButtonStructure
{
}
