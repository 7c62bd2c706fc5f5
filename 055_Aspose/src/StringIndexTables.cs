/// <summary>
/// Four static string-to-integer lookup tables shared across the assembly; the fields are static
/// and not read-only, so any internal code can replace them.
/// </summary>
internal sealed class StringIndexTables {
	internal static System.Collections.Generic.Dictionary<string, int> FirstStringIndex;
	internal static System.Collections.Generic.Dictionary<string, int> SecondStringIndex;
	internal static System.Collections.Generic.Dictionary<string, int> ThirdStringIndex;
	internal static System.Collections.Generic.Dictionary<string, int> FourthStringIndex;
}
