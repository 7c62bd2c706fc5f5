/*
 * Field-only, mutable document descriptor. The link and outLink fields are nullable, so those
 * identifiers may be absent, while templateLink always holds a value.
 */
namespace Allabex.WebNext.GZ.Models
{
    public class DocumentObject
    {
        public int? link;
        public string codeFile;
        public string fileName;
        public string outerName;
        public string mode;
        public string docCode;
        public int? outLink;
        public string outDocCode;
        public string outCodeFile;
        public int templateLink;
    }
}
