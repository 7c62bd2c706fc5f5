// The framework assembly is the root the application's add-ins extend: each add-in names it in its
// manifest ([assembly: AddinDependency("Allabex", "1.0")]) and extends its StartupExtension.
[assembly: Mono.Addins.AddinRoot("Allabex", "1.0")]
