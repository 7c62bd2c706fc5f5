/*
 * Plain data holder with public fields and no logic, naming a file and carrying codes, a mode,
 * links and parameter strings.
 */
using System.Collections.Generic;

namespace GalmeLin
{
    public class DocumentationGeneratorIdentifier
    {
        public string fileName;

        public string physFileName;

        /// <summary>
        /// Starts as null, so callers must create the list before adding links.
        /// </summary>
        public List<int> linkList;

        public string codeFile;

        public string extension;

        public string documentCode;

        public string generateMode;

        public int templateLink;

        public string ParamNames;

        public string ParamValues;
    }
}
