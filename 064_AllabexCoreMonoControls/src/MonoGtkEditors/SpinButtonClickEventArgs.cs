/*
 * Button-click arguments that also record which spin button item was pressed, set once through a
 * private setter.
 */
using Allabex.Core.MonoControls.Shared;

namespace Allabex.Core.MonoControls.MonoGtkEditors
{
    public class SpinButtonClickEventArgs : MonoEditorButtonEventArgs
    {
        private MonoSpinButtonItem buttonType;

        /// <summary>
        /// Mirrors the base constructors: this one passes owner and owner context, the other a
        /// ready context, and both store the item.
        /// </summary>
        public SpinButtonClickEventArgs(MonoEditorButtonBase button, MonoEmbeddableEditorOwnerBase owner, object ownerContext,
            MonoSpinButtonItem buttonType)
            : base(button, owner, ownerContext)
        {
            this.ButtonType = buttonType;
        }

        public MonoSpinButtonItem ButtonType
        {
            get { return this.buttonType; }
            private set { this.buttonType = value; }
        }

        public SpinButtonClickEventArgs(MonoEditorButtonBase button, object context, MonoSpinButtonItem buttonType)
            : base(button, context)
        {
            this.ButtonType = buttonType;
        }

    }
}
