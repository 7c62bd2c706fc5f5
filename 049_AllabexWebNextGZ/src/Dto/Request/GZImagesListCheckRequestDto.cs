/*
 * Request body for an images-list check: objCode, docLink and filesDesc carry Required attributes
 * for model validation, while objectParameters may be null.
 */
#nullable enable

using Allabex.Core.Collections;
using System.ComponentModel.DataAnnotations;
using Allabex.WebNext.GZ.Controllers;

namespace Allabex.WebNext.GZ.Dto.Request;

public class GZImagesListCheckRequestDto
{
    [Required]
    public string objCode { get; set; }
    [Required]
    public long docLink { get; set; }
    [Required]
    public GzFilesDescription filesDesc { get; set; }
    public SerializableStringDictionary? objectParameters { get; set; }
}
