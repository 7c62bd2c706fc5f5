/*
 * Lets an object clean its own content with the IHtmlSanitizer it is given.
 */
using Allabex.Core.Data.Sanitizer;

namespace Allabex.WebNext.Core.ModelBinders.Sanitizing;

public interface ISanitizable
{
	void Sanitize(IHtmlSanitizer sanitizer);
}
