internal sealed partial class FontSubstitutionTable
{
    /// <summary>
    /// Shared substitute list for Times New Roman, Times and their regional variants below; the
    /// same array instance is passed for each of those names.
    /// </summary>
    private static readonly string[] SerifFallbacks = new string[] { "FreeSerif", "Liberation Serif", "DejaVu Serif" };
    /// <summary>
    /// Shared list for Arial and its regional variants, with Garuda placed ahead of the FreeSans,
    /// Liberation Sans and DejaVu Sans families.
    /// </summary>
    private static readonly string[] SansFallbacks = new string[] { "Garuda", "FreeSans", "Liberation Sans", "DejaVu Sans" };
    /// <summary>
    /// Shared list for Courier New, Courier and their regional variants.
    /// </summary>
    private static readonly string[] MonoFallbacks = new string[] { "FreeMono", "Liberation Mono", "DejaVu Sans Mono" };
    private readonly ChartFormat format = new ChartFormat(false);
    
    public FontSubstitutionTable()
    {
        // The table is filled from one of two sets chosen by this check. When it returns true,
        // common proprietary family names are paired with freely distributed families such as
        // Free, Liberation, DejaVu and Takao. Otherwise only regional, legacy and alias names are
        // paired with the base family that carries them.
        if (PlatformDetector.smethod_2())
        {
            // Each call passes a family name followed by its substitute names. The three shared
            // arrays above are reused so that related names receive identical lists.
            this.method_1("Arial", SansFallbacks);
            this.method_1("Charcoal", new string[] { "FreeSerif" });
            this.method_1("Comic Sans MS", new string[] { "DejaVu Sans" });
            this.method_1("Courier New", MonoFallbacks);
            this.method_1("Georgia", new string[] { "Norasi" });
            this.method_1("Helvetica", new string[] { "FreeSans" });
            this.method_1("Lucida Grande", new string[] { "Garuda" });
            this.method_1("Lucida Sans Unicode", new string[] { "Garuda" });
            this.method_1("Lucida Console", new string[] { "Garuda" });
            this.method_1("New York", new string[] { "DejaVu Serif" });
            this.method_1("Tahoma", new string[] { "Kalimati" });
            this.method_1("Times New Roman", SerifFallbacks);
            this.method_1("Palatino Linotype", new string[] { "FreeSerif" });
            this.method_1("Verdana", new string[] { "DejaVu Sans Mono" });
            this.method_1("Trebuchet MS", new string[] { "Garuda" });
            this.method_1("Impact", new string[] { "Rekha" });
            this.method_1("Arabic Transparent", new string[] { "KacstArt" });
            // Regional variants get the same list as their base family, so "Arial CE" resolves
            // like "Arial".
            this.method_1("Arial Baltic", SansFallbacks);
            this.method_1("Arial CE", SansFallbacks);
            this.method_1("Arial Cyr", SansFallbacks);
            this.method_1("Arial Greek", SansFallbacks);
            this.method_1("Arial TUR", SansFallbacks);
            this.method_1("Courier New Baltic", MonoFallbacks);
            this.method_1("Courier New CE", MonoFallbacks);
            this.method_1("Courier New Cyr", MonoFallbacks);
            this.method_1("Courier New Greek", MonoFallbacks);
            this.method_1("Courier New TUR", MonoFallbacks);
            this.method_1("Courier", MonoFallbacks);
            this.method_1("Tahoma Armenian", new string[] { "Garuda" });
            this.method_1("Times", SerifFallbacks);
            this.method_1("Times New Roman Baltic", SerifFallbacks);
            this.method_1("Times New Roman CE", SerifFallbacks);
            this.method_1("Times New Roman Cyr", SerifFallbacks);
            this.method_1("Times New Roman Greek", SerifFallbacks);
            this.method_1("Times New Roman TUR", SerifFallbacks);
            this.method_1("Microsoft Sans Serif", new string[] { "DejaVu Sans" });
            this.method_1("MS UI Gothic", new string[] { "TakaoPGothic" });
            this.method_1("PMingLiU-ExtB", new string[] { "FreeSerif" });
            this.method_1("Cambria Math", new string[] { "FreeSerif Italic" });
            this.method_1("Calibri", new string[] { "Liberation Sans" });
            this.method_1("MS PGothic", new string[] { "TakaoPGothic" });
            this.method_1("Arial Unicode MS", new string[] { "TakaoPGothic" });
            this.method_1("Microsoft YaHei", new string[] { "MSungGB18030C-Medium" });
        }
        else
        {
            // In this set the substitutes are base families: "Arial CE" and "Arial TUR" both point
            // at "Arial", and "Times" points at "Times New Roman".
            this.method_1("Arabic Transparent", new string[] { "Arial" });
            this.method_1("Arial Baltic", new string[] { "Arial" });
            this.method_1("Arial CE", new string[] { "Arial" });
            this.method_1("Arial Cyr", new string[] { "Arial" });
            this.method_1("Arial Greek", new string[] { "Arial" });
            this.method_1("Arial TUR", new string[] { "Arial" });
            this.method_1("TakaoPGothic", new string[] { "Arial" });
            this.method_1("Courier New Baltic", new string[] { "Courier New" });
            this.method_1("Courier New CE", new string[] { "Courier New" });
            this.method_1("Courier New Cyr", new string[] { "Courier New" });
            this.method_1("Courier New Greek", new string[] { "Courier New" });
            this.method_1("Courier New TUR", new string[] { "Courier New" });
            this.method_1("Courier", new string[] { "Courier New" });
            this.method_1("David Transparent", new string[] { "David" });
            this.method_1("FangSong_GB2312", new string[] { "FangSong" });
            this.method_1("Fixed Miriam Transparent", new string[] { "Miriam Fixed" });
            this.method_1("Helvetica", new string[] { "Arial" });
            this.method_1("KaiTi_GB2312", new string[] { "KaiTi" });
            this.method_1("Miriam Transparent", new string[] { "Miriam" });
            // The two dialog aliases go to different families: "MS Shell Dlg" to Microsoft Sans
            // Serif, and "MS Shell Dlg 2" to Tahoma.
            this.method_1("MS Shell Dlg", new string[] { "Microsoft Sans Serif" });
            this.method_1("MS Shell Dlg 2", new string[] { "Tahoma" });
            this.method_1("Rod Transparent", new string[] { "Rod" });
            this.method_1("Tahoma Armenian", new string[] { "Tahoma" });
            this.method_1("Times", new string[] { "Times New Roman" });
            this.method_1("Times New Roman Baltic", new string[] { "Times New Roman" });
            this.method_1("Times New Roman CE", new string[] { "Times New Roman" });
            this.method_1("Times New Roman Cyr", new string[] { "Times New Roman" });
            this.method_1("Times New Roman Greek", new string[] { "Times New Roman" });
            this.method_1("Times New Roman TUR", new string[] { "Times New Roman" });
        }
    }
    
    /// <summary>
    /// Concatenates two name arrays into one, keeping first-seen order and dropping repeats,
    /// whether a name repeats across the arrays or inside one of them. For first {"A","B"} and
    /// second {"B","C"}, the result is {"A","B","C"}. A null argument throws when its Length is
    /// read.
    /// </summary>
    private static string[] MergeDistinct(string[] first, string[] second)
    {
        // Capacity is sized to the combined length, which is the largest possible result, so the
        // list never regrows.
        System.Collections.ArrayList results = new System.Collections.ArrayList(first.Length + second.Length);
        foreach (string str in first)
        {
            // Contains compares with string equality, which is ordinal and case-sensitive, so
            // "Arial" and "arial" both survive. Each check is a linear scan, which makes the merge
            // quadratic in total length; that cost is small for short font lists.
            if (!results.Contains(str))
            {
                results.Add(str);
            }
        }
        // All entries from the second array are placed after those of the first, so the first
        // array's order takes precedence.
        foreach (string str2 in second)
        {
            if (!results.Contains(str2))
            {
                results.Add(str2);
            }
        }
        // The typed ToArray copies the entries into a string[]; if both inputs are empty, the
        // result is an empty array.
        return (string[])results.ToArray(typeof(string));
    }
}
