/*
 * Request body giving an object code, a fileTypes string and a list of integer links.
 */
#nullable enable

using System.Collections.Generic;
using Allabex.Core.Collections;

namespace Allabex.WebNext.GZ.Dto.Request;

public class GZImagesListLoadOutcomeLinksRequestDto
{
    public string objCode { get; set; }
    public string fileTypes { get; set; }
    public List<int> links { get; set; }
}
