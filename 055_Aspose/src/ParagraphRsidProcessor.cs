/*
 * Reads one "p" element from the XML stream into a new Paragraph. ProcessParagraph creates the
 * paragraph and hands it to the builder. It may read the element's attributes through
 * ReadParagraphAttributes, then loops over child elements until "p" ends. After the loop it passes
 * the paragraph to the reader and finalizer, then closes it on the builder. It returns the result
 * of the last "pPr" read, or false if there was none.
 */
using Aspose.Words;
using System.Collections.Generic;

internal sealed class ParagraphRsidProcessor
{
    /// <summary>
    /// The private constructor leaves the static methods as the only way to use the class.
    /// </summary>
    private ParagraphRsidProcessor()
    {
    }

    internal static bool ProcessParagraph(NodeBuilder builder)
    {
        bool flag = false;
        Paragraph p = new Paragraph(builder.imethod_2());
        builder.method_9(p);
        ParagraphStyleHelper.smethod_5(builder, new RunProperties());
        builder.method_12();
        builder.method_34(p);
        // Only when class899_0 reports a positive count are it and class897_0 merged into the
        // paragraph's two property objects, then vmethod_2 is called on each.
        if (builder.class899_0.vmethod_1() > 0)
        {
            builder.class899_0.method_31(p.method_55());
            builder.class897_0.method_31(p.method_59());
            builder.class899_0.vmethod_2();
            builder.class897_0.vmethod_2();
        }
        // Attributes are read only when method_43().method_2() is false.
        if (!builder.method_43().method_2())
        {
            ReadParagraphAttributes(builder, p);
        }
        AttributeReader reader = builder.imethod_3();
        reader.method_8();
        while (reader.method_0("p"))
        {
            string str;
            if ((str = reader.method_19()) != null)
            {
                if (str == "pPr")
                {
                    // Each "pPr" overwrites flag, so only the last one decides the return value.
                    flag = ParagraphPropertiesReader.smethod_0(builder, p.method_55(), p.method_59());
                    continue;
                }
            }
            // Any other child element, or one whose name is null, goes to the field handler.
            ComplexFieldHandler.smethod_1(builder);
        }
        // Sets back to 0 the value that rsidRDefault may have stored through this same method_56
        // call.
        reader.method_56(0);
        // The cast requires the builder's current node to still be the paragraph pushed above.
        reader.method_65((Paragraph)builder.method_24());
        ParagraphFinalizer.smethod_0((Paragraph)builder.method_24());
        builder.method_10(NodeType.Paragraph);
        return flag;
    }

    /// <summary>
    /// Walks the current element's attributes. A parsed value of int.MinValue counts as unparsed,
    /// and that attribute is skipped.
    /// </summary>
    private static void ReadParagraphAttributes(NodeBuilder builder, Paragraph paragraph)
    {
        AttributeReader reader = builder.imethod_3();
        while (reader.method_9())
        {
            string str;
            int paraId;
            int rsidP;
            int rsidR;
            int rsidRDefault;
            if ((str = reader.method_19()) != null)
            {
                // The name table is built once, on first use, and cached in a static field.
                if (ParagraphAttributeTables.dictionary_368 == null)
                {
                    Dictionary<string, int> dictionary = new Dictionary<string, int>(6);
                    dictionary.Add("paraId", 0);
                    dictionary.Add("rsidDel", 1);
                    dictionary.Add("rsidP", 2);
                    dictionary.Add("rsidR", 3);
                    dictionary.Add("rsidRDefault", 4);
                    dictionary.Add("rsidRPr", 5);
                    ParagraphAttributeTables.dictionary_368 = dictionary;
                }
                int key;
                // Unknown names are ignored, and so is "rsidDel", because key 1 has no case.
                if (ParagraphAttributeTables.dictionary_368.TryGetValue(str, out key))
                {
                    switch (key)
                    {
                        case 0:
                            paraId = IntAttributeParser.smethod_7(reader.method_22());
                            // The paragraph is registered under its paraId only when
                            // class860_0.method_3 accepts that id.
                            if ((paraId != -2147483648) && builder.class860_0.method_3(paraId))
                            {
                                builder.class860_1.method_0(paraId, paragraph);
                            }
                            continue;
                        case 2:
                            rsidP = IntAttributeParser.smethod_7(reader.method_22());
                            if (rsidP != -2147483648)
                            {
                                // rsidP is stored in the method_55 properties, while rsidR and
                                // rsidRPr are stored in the method_59 properties.
                                paragraph.method_55().method_22(0x63c, rsidP);
                            }
                            continue;
                        case 3:
                            rsidR = IntAttributeParser.smethod_7(reader.method_22());
                            if (rsidR != -2147483648)
                            {
                                paragraph.method_59().method_22(40, rsidR);
                            }
                            continue;
                        case 4:
                            rsidRDefault = IntAttributeParser.smethod_7(reader.method_22());
                            if (rsidRDefault != -2147483648)
                            {
                                reader.method_56(rsidRDefault);
                            }
                            continue;
                        case 5:
                        {
                            int rsidRPr = IntAttributeParser.smethod_7(reader.method_22());
                            if (rsidRPr != -2147483648)
                            {
                                paragraph.method_59().method_22(30, rsidRPr);
                            }
                            continue;
                        }
                    }
                }
            }
        }
    }
}
