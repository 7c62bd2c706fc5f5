/*
 * Picks a file name that is not yet taken in a directory. If the name is free it is returned as
 * is; otherwise a number in parentheses before the extension is added, or an existing one is
 * increased. The result is a bare file name, not a full path.
 */
namespace Allabex.WebNext.GZ.Models.Utils
{
    public static class FileUtils
    {
        public static string GetUniqueFileName(string fileName, string directory)
        {
            string filePath = Path.Combine(directory, fileName);

            if (File.Exists(filePath))
            {
                string nameWithoutExtension = Path.GetFileNameWithoutExtension(fileName);
                string extension = Path.GetExtension(fileName);
                int startIndex = 0;
                
                string baseName = nameWithoutExtension;
                int openIndex = nameWithoutExtension.LastIndexOf('(');
                int closeIndex = nameWithoutExtension.LastIndexOf(')');

                // A trailing (n) containing a parsable integer is removed from the base name, and
                // n becomes the starting number. For example, report(3).pdf gives base report and
                // start 3. For report(a).pdf the whole name stays as the base and counting starts
                // at 0.
                if (openIndex != -1 && closeIndex != -1 && closeIndex == nameWithoutExtension.Length - 1 && openIndex < closeIndex)
                {
                    string indexText = nameWithoutExtension.Substring(openIndex + 1, closeIndex - openIndex - 1);
                    if (int.TryParse(indexText, out startIndex))
                    {
                        baseName = nameWithoutExtension.Substring(0, openIndex);
                    }
                }

                if (startIndex > 0)
                {
                    string candidate = $"{baseName}({startIndex}){extension}";
                    if (!File.Exists(Path.Combine(directory, candidate)))
                        return candidate;
                }

                int index = startIndex;
                while (true)
                {
                    // Counts up one at a time until a free name is found, with no upper bound. For
                    // example, if report.pdf and report(1).pdf both exist, the result is
                    // report(2).pdf.
                    ++index;
                    string nextCandidate = $"{baseName}({index}){extension}";
                    if (!File.Exists(Path.Combine(directory, nextCandidate)))
                        return nextCandidate;
                }
            }

            return fileName;
        }
    }
}
