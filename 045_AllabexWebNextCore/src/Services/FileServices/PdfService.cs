/*
 * Reports every resave as successful without touching the file, handing back the input path as the
 * resaved path.
 */
namespace Allabex.WebNext.Core.Services.FileServices
{
    public class PdfService : IPdfService
    {
        public bool TryResave(string fullFilePath, out string resaveFullFilePath)
        {
            resaveFullFilePath = fullFilePath;
            return true;
        }
    }
}
