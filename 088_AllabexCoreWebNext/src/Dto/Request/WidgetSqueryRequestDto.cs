using Allabex.Core.DomainObjects;

namespace Allabex.Core.WebNext.Dto.Request;

/// <summary>
/// Request about a widget of the desktop.
/// </summary>
public class WidgetSqueryRequestDto
{
    public WidgetSquery widgetSquery { get; set; }
}
