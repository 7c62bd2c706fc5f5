/*
 * Request body extending ImageListModelRequestDto with a path string alongside the inherited
 * fields.
 */
#nullable enable

using Allabex.Core.Collections;
using Allabex.WebNext.GZ.Controllers;
using Allabex.Core.WebNext.Dto.Request;

namespace Allabex.WebNext.GZ.Dto.Request;

public class GZImagesListDownLoadFromGuidRequestDto : ImageListModelRequestDto
{
    public string path { get; set; }
}
