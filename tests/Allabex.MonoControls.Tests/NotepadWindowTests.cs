/*
 * Opens one temp file in the notepad, starts a new document, types into it and then opens a second
 * file. The first file must still hold its original text. Both temp files are deleted in finally.
 */
using System.IO;
using System.Reflection;
using Allabex.Core.MonoControls.Utils;
using Xunit;
using MonoApplication = Allabex.Core.MonoControls.Application;

namespace Allabex.MonoControls.Tests
{
	public class NotepadWindowTests
	{
		static NotepadWindowTests()
		{
			MonoApplication.Init();
		}

		// Text typed after New is not written over the file that was open before.
		[Fact]
		public void NewText_OpeningAnotherFile_LeavesTheFirstFile()
		{
			string first = Path.GetTempFileName();
			string second = Path.GetTempFileName();
			File.WriteAllText(first, "first");
			File.WriteAllText(second, "second");
			try
			{
				var notepad = new NotepadWindow(first);
				notepad.New();
				// The text buffer is private, so reflection is used to set the typed text.
				var buffer = (Gtk.TextBuffer)typeof(NotepadWindow).GetField("m_textBuffer", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(notepad);
				buffer.Text = "typed";

				notepad.Open(second);

				Assert.Equal("first", File.ReadAllText(first));
				notepad.Destroy();
			}
			finally
			{
				File.Delete(first);
				File.Delete(second);
			}
		}
	}
}
