namespace Allabex.Core.MonoControls.Layout
{
	/// <summary>
	/// Names of the properties passed to layout as the cause of a layout pass.
	/// </summary>
	internal static class MonoPropertyNames
	{
		public const string AutoSize = "AutoSize";
		public const string Bounds = "Bounds";
		public const string ColumnStyles = "ColumnStyles";
		public const string FlowDirection = "FlowDirection";
		public const string Font = "Font";
		public const string Image = "Image";
		public const string Location = "Location";
		public const string Padding = "Padding";
		public const string RightToLeft = "RightToLeft";
		public const string RowStyles = "RowStyles";
		public const string Size = "Size";
		public const string Text = "Text";
		public const string WrapContents = "WrapContents";
	}
}
