using System;

namespace Allabex.Core.MonoControls.Grid.Renderers
{
	/// <summary>
	/// TextEditedArgs
	/// </summary>
	public class TextEditedArgs : EventArgs
	{
		/// <summary>
		/// Path
		/// </summary>
		public readonly string Path;

		/// <summary>
		/// NewText
		/// </summary>
		public readonly string NewText;

		/// <summary>
		/// Initializes a new instance of the <see cref="TextEditedArgs"/> class.
		/// </summary>
		/// <param name="path">The path.</param>
		/// <param name="newText">The new text.</param>
		public TextEditedArgs(string path, string newText)
		{
			// Path is the tree path string passed to StartEditing. NewText is the entry text at
			// the moment the event is raised.
			Path = path;
			NewText = newText;
		}
	}
}
