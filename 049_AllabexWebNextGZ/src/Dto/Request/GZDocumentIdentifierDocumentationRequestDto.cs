 /*
  * Wraps a documentation generator identifier as the single property of a request body.
  */
 namespace Allabex.WebNext.GZ.Dto.Request;

using Models;

public class GZDocumentIdentifierDocumentationRequestDto
{
    public DocumentationGeneratorIdentifier identifier { get; set; }
}
