/*
 * Describes a simple, non-symbolic PDF font that counts every character as included and ignores
 * reservations. It writes the /FirstChar, /LastChar and /Widths entries from FontCharRange.
 */
namespace Allabex.Words
{
    internal sealed class SimpleFontWidths : PdfFontBase
    {
        internal SimpleFontWidths(Font2 font, DocumentContext context) : base(font, context)
        {
        }

        [System.Runtime.CompilerServices.SpecialName]
        internal override bool IsSymbolic()
        {
            return false;
        }

        /// <summary>
        /// Nothing is recorded here, since IsCharacterIncluded returns true for every character
        /// anyway.
        /// </summary>
        internal override void ReserveCharacter(int character)
        {
        }

        internal override void WriteFontWidthEntries(PdfDictionaryWriter writer)
        {
            writer.WriteIntEntry("/FirstChar", FontCharRange.GetFirstChar());
            writer.WriteIntEntry("/LastChar", FontCharRange.GetLastChar());
            // The widths are requested over the same first and last characters written above, so
            // the array covers LastChar − FirstChar + 1 codes, as the PDF font dictionary
            // requires.
            writer.WriteEntry("/Widths", GetWidths(FontCharRange.GetFirstChar(), FontCharRange.GetLastChar()));
        }

        protected override bool IsCharacterIncluded(int character)
        {
            return true;
        }

        internal override void WriteExtraEntries(PdfDictionaryWriter writer)
        {
        }
    }
}
