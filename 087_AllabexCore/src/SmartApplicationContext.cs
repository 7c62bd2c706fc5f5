using Allabex.Core.DomainControllers;
using Allabex.Core.Multithreading;

namespace Allabex.Core
{
    /// <summary>
    /// A desktop application of the "Smart" shell: made by <see cref="Create{T}"/>, set up by
    /// <see cref="Init"/> (resources, standard dialogs, the login view) and run by
    /// <see cref="Run{TMainForm}"/>: the user logs in, then the main window runs, and again after a
    /// switch of user. The user interface kinds (WinForms) supply the windows.
    /// </summary>
    public abstract class SmartApplicationContext
    {
        private bool m_restart;

        /// <summary>
        /// The running application; null before <see cref="Create{T}"/>.
        /// </summary>
        public static SmartApplicationContext Current { get; private set; }

        /// <summary>
        /// Makes the application of type <typeparamref name="T"/> the running one.
        /// </summary>
        public static T Create<T>() where T : SmartApplicationContext, new()
        {
            var context = new T();
            Current = context;
            return context;
        }

        /// <summary>
        /// The main window is closing to log in again (a switch of user).
        /// </summary>
        public bool IsRestarting
        {
            get { return m_restart; }
        }

        /// <summary>
        /// Sets the application up; false ends it quietly.
        /// </summary>
        public bool Init()
        {
            return OnInit();
        }

        /// <summary>
        /// The steps of setting up: standard dialogs, resources, the login view.
        /// </summary>
        public virtual bool OnInit()
        {
            InitStandardDialogs();
            InitResources();
            RegisterLoginView();
            return true;
        }

        /// <summary>
        /// Logs in and runs the main window of type <typeparamref name="TMainForm"/> until it closes;
        /// after a switch of user, logs in again.
        /// </summary>
        public void Run<TMainForm>()
        {
            do
            {
                m_restart = false;
                if (!Login())
                    return;
                RunMainForm<TMainForm>();
            }
            while (m_restart);
        }

        /// <summary>
        /// Shows the login of the login presenter; true once the user is logged in.
        /// </summary>
        protected virtual bool Login()
        {
            var presenter = ResolveLoginPresenter();
            return presenter.Login();
        }

        /// <summary>
        /// The presenter of the login.
        /// </summary>
        protected virtual LoginPresenter ResolveLoginPresenter()
        {
            return new LoginPresenter("LOGIN");
        }

        /// <summary>
        /// Registers the login view (and its presenter).
        /// </summary>
        protected virtual void RegisterLoginView()
        {
        }

        /// <summary>
        /// Registers the views, tasks and presenters of the application's modules; run in the
        /// background once the main window is shown.
        /// </summary>
        public virtual bool RegisterModules(IBackgroundHandler bghandler, out object result, object[] arguments)
        {
            result = null;
            return true;
        }

        protected virtual void InitResources()
        {
        }

        protected virtual void InitStandardDialogs()
        {
        }

        /// <summary>
        /// Makes and runs the main window until it closes.
        /// </summary>
        protected abstract void RunMainForm<TMainForm>();

        /// <summary>
        /// Ends the application (closes the main window).
        /// </summary>
        public abstract void Exit();

        /// <summary>
        /// Closes the main window to log in again.
        /// </summary>
        public void Restart()
        {
            m_restart = true;
            Exit();
        }
    }
}
