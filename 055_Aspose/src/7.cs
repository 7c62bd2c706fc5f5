using System.Reflection;

[assembly: AssemblyVersion("17.2.0.0")]
