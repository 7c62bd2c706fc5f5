// Add-in manifest: the budget module is an add-in of the framework's root "Allabex"
// (087 Allabex.Core), whose StartupExtension its [Mono.Addins.Extension] classes extend.
[assembly: Mono.Addins.Addin("Allabex.Budget.Mono2.Addin", "1.0")]
[assembly: Mono.Addins.AddinDependency("Allabex", "1.0")]
