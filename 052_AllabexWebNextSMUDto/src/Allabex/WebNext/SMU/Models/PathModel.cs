namespace Allabex.WebNext.SMU.Models;

/// <summary>
/// Paths of the SMU work files: folders and files under one work folder (the root the host gives).
/// </summary>
public class PathModel(string rootPath)
{
	/// <summary>
	/// Full path of a folder (by its name) in the work folder.
	/// </summary>
	public string GetPath(string name)
	{
		return Path.Combine(rootPath, name);
	}

	/// <summary>
	/// Full path of a file (by its bare name) in the work folder; the work folder is made when missing,
	/// so the file can be written there at once.
	/// </summary>
	public string GetFilePath(string fileName)
	{
		Directory.CreateDirectory(rootPath);
		return Path.Combine(rootPath, fileName);
	}
}
