using Allabex.Core.Configuration;

namespace Allabex.Core.GtkStyling
{
	/// <summary>
	/// Стиль GTK приложения по умолчанию: шрифт окон из настроек приложения.
	/// </summary>
	public static class StyleBuilder
	{
		/// <summary>
		/// Задаёт всем виджетам шрифт из настроек (PlatformConfigSection.Font) и перечитывает стили.
		/// </summary>
		public static void ApplyDefaultStyle()
		{
			var font = CustomSettings<SystemSettings, PlatformConfigSection>.Config.Font;
			Gtk.Rc.ParseString(string.Format(System.Globalization.CultureInfo.InvariantCulture,
				"style \"AllabexDefault\"\n{{\n  font_name = \"{0} {1}\"\n}}\nwidget \"*\" style \"AllabexDefault\"\n",
				font.FontFamily.Name, font.SizeInPoints));
			Gtk.Rc.ReparseAll();
		}
	}
}
