/// <summary>
/// Three static string-to-integer lookup tables shared across the assembly; the fields are not
/// read-only, so any code can replace them.
/// </summary>
internal sealed class NameIndexTables {
	internal static System.Collections.Generic.Dictionary<string, int> FirstNameIndex;
	internal static System.Collections.Generic.Dictionary<string, int> SecondNameIndex;
	internal static System.Collections.Generic.Dictionary<string, int> ThirdNameIndex;
}
