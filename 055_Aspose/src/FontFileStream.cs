/*
 * Writes a font program as a PDF stream keyed "/FontFile2", adding a "/Length1" entry taken from a
 * content stream that is built during WriteContent.
 */
using System;

internal sealed class FontFileStream : StreamObject
{
    private ContentStream contentStream;

    internal FontFileStream(DocumentContext documentContext, FontProgram fontProgram)
        : base(documentContext, fontProgram)
    {
    }

    public override void WriteContent(PdfDictionaryWriter writer)
    {
        method_23().method_3(method_6());
        // WriteLengthEntry reads this field, so it stays null until WriteContent has assigned it
        // here.
        contentStream = new ContentStream(method_0());
        // The length passed here is cast to Int32.
        contentStream.method_6((Int32)method_6().Length);
        base.WriteContent(writer);
        contentStream.WriteContent(writer);
    }

    internal override void WriteLengthEntry(PdfDictionaryWriter writer)
    {
        writer.method_17("/Length1", contentStream.method_2());
    }

    internal override string KeyName
    {
        get { return "/FontFile2"; }
    }
}
