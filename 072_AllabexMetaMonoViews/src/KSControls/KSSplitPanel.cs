
/*
 * Declares a control panel that stores an integer order set at construction.
 */
namespace Allabex.Meta.MonoViews.KSControls
{
	public class KSSplitPanel : KSControlPanel2
	{
		int order;

		public KSSplitPanel(int order)
		{
			Order = order;
		}

		public int Order
		{
			get { return order; }
			set { order = value; }
		}
	}
}
