using Allabex.Core.Collections;

namespace Allabex.Core.WebNext.Dto.Request;

/// <summary>
/// Request of an operation on documents of an object: the object, the links of the documents, the
/// values the operation takes and the object's parameters.
/// </summary>
public class DocumentSPRequestDto
{
    public string objCode { get; set; }

    public List<string> links { get; set; }

    public List<string> values { get; set; }

    public SerializableStringDictionary objectParameters { get; set; }
}
