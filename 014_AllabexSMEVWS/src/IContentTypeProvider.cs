/*
 * Try-pattern contract that maps a subpath to a content type.
 */
namespace Allabex.SMEV.WS
{
    public interface IContentTypeProvider
    {
        bool TryGetContentType(string subpath, out string contentType);
    }
}
