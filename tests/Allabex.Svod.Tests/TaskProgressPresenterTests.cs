/*
 * Tests how a progress presenter handles events raised through its view. The stub view passes each
 * Call to the handler the presenter subscribed and records whether it was closed. The test opens
 * the presenter on the stub, sends a named command and then a null event, closes the presenter,
 * and sends null again.
 */
using Allabex.Core.DomainModels;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.ViewStates;
using Allabex.Svod.DomainPresenters.TaskProgress;
using Allabex.Svod.Views.UI.Task;
using Xunit;
using ViewContext = Allabex.Core.Views.Abstract.ViewContext.ViewContext;

namespace Allabex.Svod.Tests
{
    public class TaskProgressPresenterTests
    {
        sealed class ProgressView : ITaskProgressView
        {
            public event ViewEH CallHandler;
            public ViewContext ViewContext { get; set; }
            public bool IsInitialized { get; set; }
            public IOutcomeInfo OutcomeInfo { get; set; }
            public string Caption { get; set; }
            public bool Closed;
            public void Call(ViewEventArgs2 e) { CallHandler?.Invoke(this, e); }
            public void Configure() { }
            public void LoadView(IViewState viewState) { }
            public void ShowView(IViewState viewState) { }
            public void RefreshView(IViewState viewState) { }
            public void CloseView() { Closed = true; }
        }

        [Fact]
        public void ProgressScreenRejectsACommandWithoutArgumentsUntilClosed()
        {
            var view = new ProgressView();
            var presenter = new TaskProgressPresenter("TASK_PROGRESS");
            presenter.Open(view);

            view.Call(new ViewEventArgs2("CANCEL"));
            // While the presenter is open, an event with no arguments throws a plain Exception
            // with this fixed message. The valid CANCEL command sent just before does not throw.
            var error = Assert.Throws<Exception>(() => view.Call(null));
            Assert.Equal("Некорректные параметры инициации события", error.Message);

            presenter.Close();
            // After Close, the same null event passes without an exception, and by this point the
            // view has been closed.
            view.Call(null);
            Assert.True(view.Closed);
        }
    }
}
