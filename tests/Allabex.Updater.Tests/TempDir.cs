/*
 * Creates a uniquely named folder under the system temp path, writes text files by relative name
 * after creating their parent folders, and deletes the whole tree on dispose.
 */
using System;
using System.IO;

namespace Allabex.Updater.Tests
{
	internal sealed class TempDir : IDisposable
	{
		public TempDir()
		{
			Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "updtest_" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path);
		}

		public string Path { get; private set; }

		public string Write(string relativeName, string text)
		{
			string file = System.IO.Path.Combine(Path, relativeName);
			Directory.CreateDirectory(System.IO.Path.GetDirectoryName(file));
			File.WriteAllText(file, text);
			return file;
		}

		public void Dispose()
		{
			Directory.Delete(Path, true);
		}
	}
}
