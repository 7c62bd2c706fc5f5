/*
 * Field-only container pairing a DocumentObject array with two boolean flags.
 */
namespace Allabex.WebNext.GZ.Models
{
    public class SysStruct
    {
        public DocumentObject[] docs;
        public bool multiDocInOne;
        public bool stopWork;
    }
}
