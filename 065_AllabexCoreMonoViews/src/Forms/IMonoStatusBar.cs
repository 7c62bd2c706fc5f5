/*
 * Status bar contract that exposes the underlying bar and adds, inserts, removes or looks up
 * panels, each created under a string key. StatusPanelsKeys holds the shared key strings, so code
 * that adds a panel and code that fetches it use the same value.
 */
using Allabex.Core.MonoControls.MonoGtkStatusBar;

namespace Allabex.Core.MonoViews.Forms
{
	public interface IMonoStatusBar
	{
		MonoStatusBar StatusBar
		{
			get;
		}
		MonoStatusPanel AddStatusPanel(string key, MonoPanelStyle style);
		void InsertStatusPanel(int index, MonoStatusPanel panel);
		void RemoveStatusPanel(MonoStatusPanel panel);
		MonoStatusPanel GetStatusPanel(string key);
	}

	public static class StatusPanelsKeys
	{
		public const string NAVIGATOR_SEARCH = "NavigatorSearch";
		public const string DATA = "Data";
		public const string PROGRESS = "Progress";
		public const string OFFLINE_FLAG = "Offline";
		public const string TOTAL_RECORDS = "TotalRecords";
		public const string FILTERED_RECORDS = "FilteredRecords";
	}
}
