using System.Runtime.CompilerServices;

// The connection classes are internal; their tests live in the SQL administrator's test project.
[assembly: InternalsVisibleTo("Allabex.SqlAdministrator.Tests")]
