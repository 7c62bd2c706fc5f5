using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.Core.MonoViews.Utils;
using Xunit;

namespace Allabex.MonoViews.Tests
{
    // 065's control helpers: the next control in tab order.
    public class ControlUtilsTests
    {
        // The order wraps at either end, and a control outside the tab list gets its neighbour by position.
        [Fact]
        public void NextControlWrapsAndPlacesAControlOutsideTheList()
        {
            Application.Init();
            var panel = new MonoPanel();
            var first = new MonoTextEditor { Top = 10 };
            var second = new MonoTextEditor { Top = 40 };
            var last = new MonoTextEditor { Top = 70 };
            panel.Controls.Add(last);
            panel.Controls.Add(first);
            panel.Controls.Add(second);
            var outside = new MonoTextEditor { Top = 50 };

            Assert.Same(second, ControlUtils.GetNextControl(panel, first, true));
            Assert.Same(first, ControlUtils.GetNextControl(panel, last, true));
            Assert.Same(last, ControlUtils.GetNextControl(panel, first, false));
            Assert.Same(last, ControlUtils.GetNextControl(panel, outside, true));
            Assert.Same(second, ControlUtils.GetNextControl(panel, outside, false));
        }
    }
}
