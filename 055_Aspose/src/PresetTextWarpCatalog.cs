/*
 * Maps preset text-warp names to their definition lines, which are loaded once from an embedded
 * resource into a static table shared by every instance. The first lookup triggers the load
 * through GetDefinitions. An unknown name returns null, because the Hashtable indexer returns null
 * for a missing key.
 */
using System;
using System.Collections;
using System.IO;
using System.Threading;

internal sealed class PresetTextWarpCatalog : IPresetTextWarpProvider {
    // Static fields
    private static volatile Hashtable definitions;
    private static readonly Object syncRoot = new Object();

    // Constructors
    public PresetTextWarpCatalog() {
    }

    // Methods
    [Marker]
    public String GetPresetDefinition(String name)  {
        return (String)PresetTextWarpCatalog.GetDefinitions()[name];
    }

    private static Hashtable LoadDefinitions()  {
        using (Stream stream = ResourceLoader.smethod_1("Aspose.Words.Resources.PresetTextWarpDefinitions.xml"))
        {
            StreamReader streamReader = new StreamReader(stream);
            try
            {
                Hashtable hashtable = new Hashtable(190);
                // The first two lines are skipped, and reading stops at the closing root tag or at
                // the end of the stream.
                PresetTextWarpCatalog.SkipHeader(streamReader);
                String text;
                while ((text = streamReader.ReadLine()) != null)
                {
                    if (text.StartsWith("</presetTextWarpDefinitions>"))
                        break;
                    String id = PresetTextWarpCatalog.GetElementName(text);
                    // Each line is stored whole under its element name, and a repeated name makes
                    // Add throw.
                    hashtable.Add(id, text);
                }
                return hashtable;
            }
            finally
            {
                (streamReader as IDisposable).Dispose();
            }
        }
    }

    private static String GetElementName(String line)  {
        Int32 start = line.IndexOf("<");
        Int32 end = line.IndexOf(">");
        // The key is the text between the first '<' and the first '>': for "<abc>x</abc>", start
        // is 0 and end is 4, so Substring(1, 3) gives "abc".
        return line.Substring(start + 1, end - start - 1);
    }

    private static void SkipHeader(StreamReader streamReader)  {
        streamReader.ReadLine();
        streamReader.ReadLine();
    }

    private static Hashtable GetDefinitions()  {
        if (PresetTextWarpCatalog.definitions == null)
        {
            Object obj = PresetTextWarpCatalog.syncRoot;
            bool lockTaken = false;
            try
            {
                Monitor.Enter(obj, ref lockTaken);
                // The table is checked again under the lock because another thread may have loaded
                // it after the unlocked check, and this prevents a second load.
                if (PresetTextWarpCatalog.definitions == null)
                    PresetTextWarpCatalog.definitions = PresetTextWarpCatalog.LoadDefinitions();
            }
            finally
            {
                if (lockTaken)
                    Monitor.Exit(obj);
            }
        }
        return PresetTextWarpCatalog.definitions;
    }
}
