namespace Allabex.Core
{
    /// <summary>
    /// What kind of application a context belongs to.
    /// </summary>
    public enum ApplicationType
    {
        Windows,

        Web,

        Service,

        SMEVService,

        /// <summary>
        /// The forms of the new-generation web client.
        /// </summary>
        WebNextForms,

        /// <summary>The desktop client of the application.</summary>
        ApplicationClient,

        /// <summary>The Windows Forms desktop client.</summary>
        WinFormsClient
    }
}
