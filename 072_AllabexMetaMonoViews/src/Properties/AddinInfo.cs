// Add-in manifest: the Meta module is an add-in of the framework's root "Allabex"
// (087 Allabex.Core), whose StartupExtension its [Mono.Addins.Extension] class extends.
[assembly: Mono.Addins.Addin("Allabex.Meta.Mono.Addin", "1.0")]
[assembly: Mono.Addins.AddinDependency("Allabex", "1.0")]
