using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.Utils;

namespace Allabex.Core.DomainControllers.Presenters
{
    /// <summary>
    /// Runs a check in the background and shows its protocol (the text it gave), titled as the
    /// model says; a check that gave nothing shows nothing.
    /// </summary>
    public class ProtocolPresenter : SimplePresenter
    {
        public override void Opened(object result)
        {
            base.Opened(result);
            var protocol = result == null ? null : result.ToString();
            if (!string.IsNullOrEmpty(protocol))
                ChooseBox.Show(protocol, SimpleModel.Title, ChooseBoxButtons.OK, ChooseIcons.Warning);
        }
    }
}
