/// <summary>
/// Stores distinct author names and uses each name's position as its index; adding a name already
/// present returns its earlier index, and lookups out of range yield "Unknown".
/// </summary>
internal sealed class AuthorList
{
	internal AuthorList(bool addDefault)
	{
		if (addDefault)
		{
			AddAuthor("Unknown");
		}
	}

	internal int AddAuthor(string author)
	{
		if (author == null)
		{
			throw new System.ArgumentNullException("author");
		}
		// Linear search by string equality; with addDefault set, "Unknown" holds index 0.
		int num = authors.IndexOf(author);
		if (num == -1)
		{
			return authors.Add(author);
		}
		return num;
	}

	internal string this[int index]
	{
		get
		{
			if (index < 0 || index >= GetCount())
			{
				return "Unknown";
			}
			return (string)authors[index];
		}
	}

	internal int GetCount()
	{
		return authors.Count;
	}

	private System.Collections.ArrayList authors = new System.Collections.ArrayList();
}
