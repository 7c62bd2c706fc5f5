/*
 * Declares the handler type and the cancelable arguments for the event raised before a drop-down
 * editor button opens, adding the point where the drop-down is to appear.
 */
using System.Drawing;

namespace Allabex.Core.MonoControls.MonoGtkEditors
{
    public delegate void BeforeEditorButtonDropDownEventHandler(object sender, BeforeEditorButtonDropDownEventArgs e);

    public class BeforeEditorButtonDropDownEventArgs : CancelableEditorButtonEventArgs
    {
        public Point Location
        {
            get { return this.location; }
            set { this.location = value; }
        }

        /// <summary>
        /// Starts as Point.Empty, but both constructors overwrite it with the given location.
        /// </summary>
        private Point location = Point.Empty;

        public BeforeEditorButtonDropDownEventArgs(MonoEditorButtonBase button, MonoEmbeddableEditorOwnerBase owner, object ownerContext, Point location)
            : base(button, owner, ownerContext)
        {
            this.location = location;
        }

        public BeforeEditorButtonDropDownEventArgs(MonoEditorButtonBase button, object context, Point location)
            : base(button, context)
        {
            this.location = location;
        }

    }
}
