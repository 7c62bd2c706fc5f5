/*
 * Static entry point to a single properties window. PropertiesForm finds an open FormProperties
 * first, then a cached hidden one, and otherwise builds a new one and caches it. The ValueGetter
 * setter both sets the getter on that window and remembers it, so a window built later gets the
 * same getter. ShowObjectInfo sets the window's icon, shows the window and, when info is given,
 * loads the properties.
 */
using Allabex.Core.Plugins;
using Allabex.SqlAdministrator.WinViews.Forms;
using System.Drawing;
using System.Windows.Forms;


namespace Allabex.SqlAdministrator.WinViews
{
	public class PropertiesView
	{
		#region Fileds

		/// <summary>
		/// Kept so that a window created after the setter ran still receives the getter.
		/// </summary>
		private static ArgumentValueGetter m_lastValueGetter;

		/// <summary>
		/// Window built while none was open; reused until it is disposed.
		/// </summary>
		private static FormProperties m_hiddenForm;

		#endregion

		#region Properties

		public static ArgumentValueGetter ValueGetter
		{
			// Reading this may create and cache a hidden window if none exists yet.
			get { return PropertiesForm.ValueGetter; }
			set
			{
				PropertiesForm.ValueGetter = value;
				m_lastValueGetter = value;
			}
		}

		public static FormProperties PropertiesForm
		{
			get
			{
				FormProperties inst;

				foreach (var frm in Application.OpenForms)
				{
					if (frm is FormProperties)
					{
						inst = (FormProperties)frm;
						return inst;
					}
				}

				if (m_hiddenForm != null && !m_hiddenForm.IsDisposed) return m_hiddenForm;

				inst = new FormProperties { Text = "Свойства" };
				m_hiddenForm = inst;

				inst.SetControlsVisibility(false);

				if (m_lastValueGetter != null)
				{
					inst.ValueGetter = m_lastValueGetter;
				}

				return inst;
			}
		}

		public static bool HasItemsList
		{
			get { return PropertiesForm.HasItemsList; }
		}

		#endregion

		#region Methods

		public static void ShowObjectInfo(object image, object info, string dbName, string id)
		{
			var form = PropertiesForm;

			if (image is Bitmap)
			{
				// GetHicon allocates an unmanaged handle; the clone gives the form its own icon so
				// the handle can be destroyed afterwards.
				var hIcon = ((Bitmap)image).GetHicon();
				using (var icon = Icon.FromHandle(hIcon)) form.Icon = (Icon)icon.Clone();
				// Mono's handle is no Windows icon and its user32 has no DestroyIcon.
				if (System.Environment.OSVersion.Platform == System.PlatformID.Win32NT) DestroyIcon(hIcon);
			}

			form.SetControlsVisibility(false);

			form.Show();

			// With null info the window is shown but no properties are loaded.
			if (info == null) return;

			form.ShowProperties(info, dbName, id);
		}


		public static void SaveGridToExcel()
		{
			PropertiesForm.SaveGridToExcel();
		}

		public static bool KeyAllowsEnable(string key)
		{
			return PropertiesForm.KeyAllowsEnable(key);
		}		

		[System.Runtime.InteropServices.DllImport("user32.dll")]
		private static extern bool DestroyIcon(System.IntPtr hIcon);

		#endregion
	}
}
