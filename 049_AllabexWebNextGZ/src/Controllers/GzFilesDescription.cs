/*
 * Adds four public fields to the core file description; sid starts null, the filetype strings
 * empty.
 */
namespace Allabex.WebNext.GZ.Controllers;

public class GzFilesDescription : Allabex.Core.WebNext.Dto.FilesDescription
{

    public string sid;


    public string filetype = "";


    public string filetype_key = "";


    public bool iseissend = false;

}
