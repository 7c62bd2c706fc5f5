using Aspose.Words;
using Aspose.Words.Fields;

namespace Allabex.WebNext.GZ.Models.Utils
{
    /// <summary>
    /// Turns fields of a document into the text they show.
    /// </summary>
    public static class FieldsHelper
    {
        /// <summary>
        /// Replaces each field of the type with its current result.
        /// </summary>
        public static void ConvertFieldsToStaticText(Document document, FieldType fieldType)
        {
            foreach (var field in document.Range.Fields.Where(field => field.Type == fieldType).ToList())
                field.Unlink();
        }
    }
}
