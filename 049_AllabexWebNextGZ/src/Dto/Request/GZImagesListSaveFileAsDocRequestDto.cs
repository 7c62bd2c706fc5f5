/*
 * Request body naming one GzFilesDescription file for an object code and long docLink, with no
 * Required attributes; objectParameters is null when the client omits it.
 */
#nullable enable

using Allabex.Core.Collections;
using Allabex.WebNext.GZ.Controllers;
using System.ComponentModel.DataAnnotations;

namespace Allabex.WebNext.GZ.Dto.Request;

public class GZImagesListSaveFileAsDocRequestDto
{
    public string objCode { get; set; }
    public long docLink { get; set; }
    public GzFilesDescription file { get; set; }
    public SerializableStringDictionary? objectParameters { get; set; } = null;
}
