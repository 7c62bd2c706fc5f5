using Allabex.Core.Identifiers;
using Allabex.Core.Multithreading;
using Allabex.Core.Views.Abstract.ViewContext;

namespace Allabex.Core.DomainControllers.Abstract.SimplePresenters
{
    /// <summary>
    /// A presenter that runs one command of its model and shows what it gave.
    /// </summary>
    public class SimplePresenter
    {
        public SimplePresenter()
        {
            SimpleModel = new SimpleModel();
        }

        public object Parent { get; set; }

        public IOutcomeIdentifier Identifier { get; set; }

        /// <summary>
        /// The outcome the presenter shows (<see cref="Identifier"/>).
        /// </summary>
        public IOutcomeIdentifier OutcomeIdentifier
        {
            get { return Identifier; }
        }

        /// <summary>
        /// The relation (entity) the presenter was asked for; the host makes the model for it.
        /// </summary>
        public string RelationID { get; set; }

        public ViewContext ViewContext { get; set; }

        public SimpleModel SimpleModel { get; private set; }

        public ISimplePresenterExtender Extender { get; set; }

        /// <summary>
        /// Starts the command: through the host's extender, else here and now.
        /// </summary>
        public void BeginOpen()
        {
            if (Extender != null)
            {
                Extender.BeginOpen();
                return;
            }
            object result;
            if (Execute(null, out result))
                Opened(result);
        }

        /// <summary>
        /// Runs the model's command (none: nothing to do).
        /// </summary>
        public bool Execute(IBackgroundHandler bghandler, out object result)
        {
            result = null;
            return SimpleModel.BackgroundCommand == null || SimpleModel.BackgroundCommand(bghandler, out result);
        }

        /// <summary>
        /// The command has run with <paramref name="result"/>.
        /// </summary>
        public virtual void Opened(object result)
        {
            SimpleModel.Result = result;
        }

        /// <summary>
        /// A presenter made without its model (by <see cref="DomainProvider"/>) gets the model it works on, made over
        /// <paramref name="dataSource"/> for <paramref name="identifier"/>; this one works on none.
        /// </summary>
        internal virtual void ResolveModel(Allabex.Core.Data.DataSource dataSource, IOutcomeIdentifier identifier)
        {
        }
    }
}
