using System;
using System.Collections.Generic;

namespace Allabex.Core.MonoControls
{
	/// <summary>
	/// Keeps the help settings of controls (as System.Windows.Forms.HelpProvider): the help
	/// file, and per control its keyword, what part of the file to show and whether help is shown.
	/// </summary>
	public class HelpProvider : IDisposable
	{
		private readonly Dictionary<MonoControl, string> keywords = new Dictionary<MonoControl, string>();
		private readonly Dictionary<MonoControl, HelpNavigator> navigators = new Dictionary<MonoControl, HelpNavigator>();
		private readonly Dictionary<MonoControl, bool> showHelp = new Dictionary<MonoControl, bool>();

		/// <summary>
		/// Path of the help file.
		/// </summary>
		public string HelpNamespace { get; set; }

		public void SetHelpKeyword(MonoControl control, string keyword)
		{
			keywords[control] = keyword;
		}

		public void SetHelpNavigator(MonoControl control, HelpNavigator navigator)
		{
			navigators[control] = navigator;
		}

		public void SetShowHelp(MonoControl control, bool value)
		{
			showHelp[control] = value;
		}

		public void Dispose()
		{
			keywords.Clear();
			navigators.Clear();
			showHelp.Clear();
		}
	}
}
