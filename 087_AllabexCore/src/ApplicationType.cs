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
        WinFormsClient,

        /// <summary>The desktop client working through the application server (client-server mode).</summary>
        ClientServer,

        /// <summary>The application server (the screens are built from their templates only).</summary>
        Server,

        /// <summary>The mobile application.</summary>
        Mobile,

        /// <summary>The configurator of the exchange scripts (the import keeps its data after its view closes).</summary>
        EipConfigurator
    }
}
