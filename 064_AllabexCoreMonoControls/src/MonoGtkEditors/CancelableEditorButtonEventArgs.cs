/*
 * Base for cancelable button events: it carries the button and either a ready context or an owner
 * plus owner context from which the context is resolved on demand.
 */
using System.ComponentModel;

namespace Allabex.Core.MonoControls.MonoGtkEditors
{
    /// <summary>
    /// Event arguments for a cancelable editor button event.
    /// </summary>
    public class CancelableEditorButtonEventArgs : CancelEventArgs
    {
        private MonoEditorButtonBase button;

        private object context;

        private MonoEmbeddableEditorOwnerBase owner;

        private object ownerContext;

        /// <summary>
        /// Returns the button associated with the event.
        /// </summary>
        public MonoEditorButtonBase Button
        {
            get { return this.button; }
        }

        public object Context
        {
            get
            {
                // On first read with no stored context, asks the owner via GetExternalContext and
                // caches the result; if that yields null, the lookup is repeated on each read.
                if (null == this.context && this.owner != null)
                    this.context = this.owner.GetExternalContext(this.ownerContext);

                return this.context;
            }
        }

        /// <summary>
        /// The context is given directly here, so owner stays null and the getter never looks it
        /// up.
        /// </summary>
        public CancelableEditorButtonEventArgs(MonoEditorButtonBase button, object context)
        {
            this.button = button;
            this.context = context;
        }

        public CancelableEditorButtonEventArgs(MonoEditorButtonBase button, MonoEmbeddableEditorOwnerBase owner,
            object ownerContext)
        {
            this.button = button;
            this.owner = owner;
            this.ownerContext = ownerContext;
        }
    }
}
