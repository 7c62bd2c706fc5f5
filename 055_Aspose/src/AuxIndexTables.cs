/// <summary>
/// Three static string-to-integer lookup tables shared across the assembly; the fields are not
/// read-only, so any code can replace them.
/// </summary>
internal sealed class AuxIndexTables {
	internal static System.Collections.Generic.Dictionary<string, int> FirstAuxIndex;
	internal static System.Collections.Generic.Dictionary<string, int> SecondAuxIndex;
	internal static System.Collections.Generic.Dictionary<string, int> ThirdAuxIndex;
}
