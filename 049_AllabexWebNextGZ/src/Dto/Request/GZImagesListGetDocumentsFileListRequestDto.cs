/*
 * Request body listing integer links together with a single docCode string.
 */
#nullable enable

using System.Collections.Generic;
using Allabex.Core.Collections;

namespace Allabex.WebNext.GZ.Dto.Request;

public class GZImagesListGetDocumentsFileListRequestDto
{
    public List<int> links { get; set; }
    public string docCode { get; set; }
}
