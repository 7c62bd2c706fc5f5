/*
 * Resource namer: names by index, for image bytes and made unique from a base name, plus the
 * resource list, save context, base URI, folder, embedding flag and modified flag.
 */
using System.Collections;

internal interface IResourceNamer
{
	string GetName(int index);

	[AbstractMarker(true)]
	string GetImageName(byte[] data);

	string GetUniqueName(string baseName);

	ArrayList GetResources();

	SaveContext GetSaveContext();

	string GetBaseUri();

	string GetFolder();

	bool IsExportEmbedded();

	bool IsModified();

	void SetModified(bool modified);
}
