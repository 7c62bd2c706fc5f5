/*
 * Adds three public fields to the inherited image-upload settings: Attached, SendAllFiles and
 * NoteSource.
 */
using DocumentFormat.OpenXml;
using Allabex.Core.WebNext.Models;
using System.ComponentModel.Design;

namespace Allabex.WebNext.GZ.Models;

public class GzImagesUploadSettingsDto : ImagesUploadSettingsDto
{
    public bool Attached;

    public int SendAllFiles;
    
    public NoteSource NoteSource;
}
