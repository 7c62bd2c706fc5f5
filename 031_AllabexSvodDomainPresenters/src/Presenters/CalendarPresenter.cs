/*
 * Declares a presenter that pairs ICalendarView with CalendarModel through SimplePresenter, adds
 * no members, and is tagged for the ModalChildMDI frame type.
 */
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainModels;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Svod.Views.UI;

namespace Allabex.Svod.DomainPresenters.Presenters
{
    [KnownViewContext(FrameType.ModalChildMDI)]
    public class CalendarPresenter : SimplePresenter<ICalendarView, CalendarModel>
    {
    }
}
