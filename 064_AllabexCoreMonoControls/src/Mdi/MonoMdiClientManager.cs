namespace Allabex.Core.MonoControls.Mdi
{
    /// <summary>
    /// The mono mdi client manager.
    /// </summary>
    public class MonoMdiClientManager
    {
        #region Fields

        /// <summary>
        /// The m_form.
        /// </summary>
        private readonly MonoForm m_form;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MonoMdiClientManager"/> class.
        /// </summary>
        /// <param name="form">
        /// The form.
        /// </param>
        public MonoMdiClientManager(MonoForm form)
        {
            // Keeps only the form. MdiClient below reads the form's client on every access, so it
            // always gives the form's current one.
            this.m_form = form;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets MdiClient.
        /// </summary>
        private MonoMdiClient MdiClient
        {
            get
            {
                return this.m_form.MdiClient;
            }
        }

        #endregion
    }
}
