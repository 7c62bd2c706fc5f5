/*
 * Builds a whole field through the builder: the "instr" attribute becomes the field code, its
 * first word picks the field type, then start, code run and separator are added, the lock flag is
 * read from "fldLock" (default "off"), one of two handlers continues the result, and an end node
 * closes the field.
 */
using System;
using Aspose.Words.Fields;
using Aspose.Words;
using Aspose.Words.Drawing;


/// <summary>
/// Inserts fields through a node builder.
/// </summary>
internal sealed class FieldInserter
{
    private FieldInserter()
    {
    }

    /// <summary>
    /// Inserts a field with its code, separator, result and end.
    /// </summary>
    /// <param name="builder">Node builder</param>
    internal static void InsertField(NodeBuilder builder)
    {

        AttributeReader reader = builder.imethod_3();
        DocumentBase document = builder.imethod_2();

        string text = reader.method_3("instr", string.Empty);

        // Leading spaces are trimmed so " PAGE \* ARABIC" yields "PAGE"; an empty code yields an
        // empty first word.
        FieldType fldType = FieldTypeParser.smethod_8(text.TrimStart(new char[] { ' ' }).Split(' ')[0]);
        FieldStart fieldStart = new FieldStart(document, new RunProperties(), fldType);
        builder.method_19(fieldStart);
        builder.method_19(new Run(document, text));

        builder.method_19(new FieldSeparator(document, new RunProperties(), fldType));

        fieldStart.IsLocked = reader.method_66(reader.method_3("fldLock", "off"));

        if (builder.vmethod_8())
        {
            ComplexFieldHandler.smethod_0(builder);
        }
        else
        {
            SimpleFieldHandler.smethod_0(builder);
        }
        INodeHolder runLevel = builder.method_24().LastChild as INodeHolder;
        // The end node copies the run properties of the last child when it is an INodeHolder and
        // the check passes, otherwise it uses fresh defaults.
        RunProperties attrs = (runLevel != null && !runLevel.imethod_8().method_53()) ?
                (RunProperties)runLevel.imethod_8().vmethod_15() : new RunProperties();

        builder.method_19(new FieldEnd(document, attrs, fldType, true));
    }
}
