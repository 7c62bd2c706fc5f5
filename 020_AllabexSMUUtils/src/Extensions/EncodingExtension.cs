/*
 * Lazily creates and caches a shared UTF-8 encoding that writes no byte-order mark.
 */
using System.Text;

namespace Allabex.SMU.Utils.Extensions
{
    public static class EncodingExtension
  {
    private static UTF8Encoding _utf8;

    public static UTF8Encoding UTF8 {
      get {
        return _utf8 ?? (_utf8 = new UTF8Encoding(false));
      }
    }
  }
}
