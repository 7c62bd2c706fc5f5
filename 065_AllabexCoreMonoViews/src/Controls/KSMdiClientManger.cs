/*
 * Subclass of MonoMdiClientManager that adds nothing; its constructor only passes the client form
 * to the base.
 */
using Allabex.Core.MonoViews.Abstract;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.MonoControls.Mdi;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Dock;

namespace Allabex.Core.MonoViews.Controls
{
    public class KSMdiClientManger : MonoMdiClientManager
    {
        public KSMdiClientManger(MonoForm client):base(client)
        {
        }
    }
}
