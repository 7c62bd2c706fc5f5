/*
 * A white container for a group's contents that starts hidden and keeps its Bin's visibility in
 * step with its own.
 */
namespace Allabex.Core.MonoControls.ExplorerBar
{
    public class MonoExplorerBarContainerControl:MonoContainerControl
    {
        public MonoExplorerBarContainerControl()
        {
			BackColor = System.Drawing.Color.White;

			Visible = false;
        }

        /// <summary>
        /// Because this hides the base property with new, only calls made through this type keep
        /// Bin in step.
        /// </summary>
        public new bool Visible
        {
            get
            {
                return base.Visible;
            }
            set
            {
            	base.Visible = value;

				if (value)
                {
					Bin.NoShowAll = false;
					Bin.Visible = true;
				}
                else
                {
					Bin.Visible = false;
					// NoShowAll is set after hiding, so a later ShowAll on an ancestor does not
					// reveal Bin.
					Bin.NoShowAll = true;
                }
            }
        }
    }
}
