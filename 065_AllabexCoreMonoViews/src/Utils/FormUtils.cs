/*
 * Extension methods that save, restore, convert and adjust MonoForm windows and their control
 * trees. Window geometry goes through one lazily created profile under "FORM_<key>":
 * GetFormSettings captures size, location and state, SaveProfile stores them, and LoadProfile
 * reads them back and applies them through SetFormSettings. Per-form values go through a new
 * Profile<object> on each call, under "OBJ_<formName>_<key>". LoadFrameInfo and StoreFrameInfo
 * copy a form to and from frame descriptions by mapping enum positions. The static constructor
 * subscribes to configuration changes, so a toolbar image size or font change removes form
 * profiles for the whole process.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO.IsolatedStorage;
using System.Reflection;
using Allabex.Core.Configuration;
using Allabex.Core.DomainObjects.Settings;
using Allabex.Core.MonoViews.Abstract;
using Allabex.Core.MonoViews.Abstract.MonoHostContainer;
using Allabex.Core.MonoControls;
using Allabex.Core.Personalization;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.Frame.FrameInfo;
using Allabex.Core.MonoViews.UI.Abstract;

namespace Allabex.Core.MonoViews.Utils
{
	/// <summary>
	/// Описывает общие методы для элементов управления пользовательского интерфейса.
	/// </summary>
	public static class FormUtils
	{
		#region Поля

		/// <summary>
		/// Shared by SaveProfile, ClearProfile and LoadProfile; the per-value methods build their
		/// own Profile&lt;object&gt; each time instead.
		/// </summary>
		private static Profile<FormSettings> m_profile;
		private static readonly FieldInfo m_formCloseReasonField;

		#endregion

		#region Свойства

		/// <summary>
		/// Created on first access and returned as the same instance on every later call.
		/// </summary>
		private static Profile<FormSettings> Profile
		{
			get { return m_profile ?? (m_profile = new Profile<FormSettings>()); }
		}

		#endregion

		#region Конструкторы

		/// <summary>
		/// Runs once before the first use of FormUtils. The handler stays attached to the static
		/// event for the life of the process.
		/// </summary>
		static FormUtils()
		{
			// Looks up the non-public instance field "closeReason" once by reflection; GetField
			// gives null if MonoForm has no such field.
			m_formCloseReasonField = typeof(MonoForm).GetField("closeReason", BindingFlags.NonPublic | BindingFlags.Instance);
			PlatformConfigurationManager.ConfigurationChanged += PlatformConfigurationManagerConfigurationChanged;
		}

		/// <summary>
		/// Only the "UseLargeImagesOnToolbar" and "Font" parameter names trigger the reset; any
		/// other change leaves stored profiles as they are.
		/// </summary>
		private static void PlatformConfigurationManagerConfigurationChanged(object sender, ConfigurationChangedEventArgs e)
		{
			if (e.ParameterName == "UseLargeImagesOnToolbar" || e.ParameterName == "Font")
			{
				// параметры профилей всех форм приложения сбрасываются 
				new Profile<object>().RemoveFormProfiles();
			}
		}

        #endregion

        #region Методы

		/// <summary>Получает настройки формы.</summary>
		/// <param name="form">Форма.</param>
		/// <returns>Настройки формы.</returns>
		public static FormSettings GetFormSettings(this MonoForm form)
		{
			// WindowState is converted by member name through ToString and Enum.Parse, so both
			// enums must share names. A name missing from FormSettings.FormWindowState makes Parse
			// throw ArgumentException.
			var formSettings = new FormSettings
			{
				Size = form.Size, 
				Location = form.Location,
				WindowState = (FormSettings.FormWindowState)Enum.Parse(typeof(FormSettings.FormWindowState), form.WindowState.ToString())
			};
			return formSettings;
		}

        /// <summary>Устанавливает настройки заданной формы.</summary>
		/// <param name="form">Форма, которой необходимо задать настройки.</param>
		/// <param name="formSettings">Настройки формы.</param>
        public static void SetFormSettings(this MonoForm form, FormSettings formSettings)
		{
			// A null form is ignored without error.
			if (form == null)
				return;

			// With no saved settings, a centred position is computed and the settings are then
			// derived from the form itself, so both cases share the code that applies settings
			// below.
			if (formSettings == null)
			{
				int left, top;
				if (form.Parent == null)
				{
					var bounds = new Rectangle(new Point(CommonUI.MainForm.Left, CommonUI.MainForm.Top), CommonUI.MainForm.Size);
					// Without a parent the form is centred over the main form, e.g. main form at
					// left 100, 800 wide, and 300 wide form gives left 350.
					left = bounds.Left + (bounds.Width - form.Width) / 2;
					top = bounds.Top + (bounds.Height - form.Height) / 2;
				}
				else
				{
					// Centred over the parent with the same formula; for example, a parent at left
					// 20 that is 500 wide and a 200 wide form give left 170.
					left = form.Parent.Left + (form.Parent.Width - form.Width) / 2;
					top = form.Parent.Top + (form.Parent.Height - form.Height) / 2;
				}

				var workingArea = new Rectangle(new Point(left, top), form.Size);
				if (left + form.Width > workingArea.Right)
					left = workingArea.Right - form.Width;
				// Keeps left at least 1; for example, a main form at left 0 that is 400 wide and a
				// 600 wide form give -100, which is raised to 1.
				if (left <= 0)
					left = 1;

				if (top + form.Height > workingArea.Bottom)
					left = workingArea.Bottom - form.Height;
				// Keeps top at least 1 in the same way.
				if (top <= 0)
					top = 1;

				// The location is set before GetFormSettings so that the derived settings carry
				// the computed position.
				form.Location = new Point(left, top);
				formSettings = GetFormSettings(form);
			}

			// Converted by name again, so FormSettings.FormWindowState and MonoFormWindowState
			// need matching member names.
			var windowState = (MonoFormWindowState)Enum.Parse(typeof(MonoFormWindowState), formSettings.WindowState.ToString());

			// A minimized state is never restored, so a form saved while minimized keeps its
			// current state when loaded.
			if (windowState != MonoFormWindowState.Minimized)
				form.WindowState = windowState;
			form.Location = new Point(formSettings.Location.X, formSettings.Location.Y);

			// Size is restored only for resizable border styles; the four fixed styles keep their
			// designed size.
			if (form.FormBorderStyle != MonoFormBorderStyle.Fixed3D &&
				form.FormBorderStyle != MonoFormBorderStyle.FixedSingle &&
				form.FormBorderStyle != MonoFormBorderStyle.FixedDialog &&
				form.FormBorderStyle != MonoFormBorderStyle.FixedToolWindow)
			{
				form.Size = new Size(formSettings.Size.Width, formSettings.Size.Height);
			}
		}

		/// <summary>Сохраняет профиль формы.</summary>
        /// <param name="form">Форма.</param>
		public static void SaveProfile(this MonoForm form)
        {
           // The key defaults to form.Name, so forms with the same Name share one stored entry.
           SaveProfile(form, form.Name);
        }

        /// <summary>Сохраняет профиль формы.</summary>
        /// <param name="form">Форма.</param>
        /// <param name="key">Ключ.</param>
		public static void SaveProfile(this MonoForm form, string key)
        {
			// The "FORM_" prefix keeps geometry entries apart from the "OBJ_" entries written by
			// SaveProfileValue.
			Profile.Add(String.Format("FORM_{0}", key), GetFormSettings(form));
        }

        /// <summary>
        /// Очищает профиль формы.
        /// </summary>
        /// <param name="key">Имя формы.</param>
        public static void ClearProfile(string key)
        {
			// The key carries no form, so it must be the same key that was passed to SaveProfile,
			// without the prefix.
			Profile.Remove(String.Format("FORM_{0}", key));
        }

        /// <summary>Загружает профиль формы.</summary>
        /// <param name="form">Форма.</param>
		public static void LoadProfile(this MonoForm form)
        {
           LoadProfile(form, form.Name);
        }

        /// <summary>Загружает профиль формы.</summary>
        /// <param name="form">Форма.</param>
        /// <param name="key">Ключ.</param>
		public static void LoadProfile(this MonoForm form, string key)
        {
            string fullKey = String.Format("FORM_{0}", key);

			// A null result from Get leads SetFormSettings to centre the form. Any exception from
			// reading or applying the entry removes it, so the next load starts from that default.
			try
			{
				FormSettings formSettings = Profile.Get(fullKey);
				SetFormSettings(form, formSettings);
			}
			catch (Exception)
			{
				// A failure while removing the entry is swallowed, so LoadProfile does not throw
				// from this path.
				try
				{
					Profile.Remove(fullKey);
				}
				catch
				{
				}
			}
        }

        /// <summary>Получает значение профиля формы.</summary>
        /// <param name="form">Форма.</param>
        /// <param name="key">Ключ.</param>
        /// <param name="defaultValue">Значение по умолчанию.</param>
		public static object GetProfileValue(this MonoForm form, string key, object defaultValue)
        {
			// The default is returned when the entry is missing (null) or when reading it throws;
			// a read that throws also deletes the entry.
			object result = defaultValue;
			var fullKey = form.GetValueFullKey(key);
			var profile = new Profile<object>();

			try
			{
				result = profile.Get(fullKey) ?? defaultValue;
			}
			catch (Exception)
			{
				profile.Remove(fullKey);
			}

            return result;
        }

        private static string GetValueFullKey(this MonoForm form, string key)
        {
            // For example, form "Main" and key "Grid" give "OBJ_Main_Grid".
            return String.Format("OBJ_{0}", String.Format("{0}_{1}", form.Name, key));
        }

        /// <summary>Сохраняет профиль формы.</summary>
        /// <param name="form">Форма.</param>
        /// <param name="key">Ключ.</param>
        /// <param name="value">Значение.</param>
		public static void SaveProfileValue(this MonoForm form, string key, object value)
        {
			new Profile<object>().Add(form.GetValueFullKey(key), value);
        }

        /// <summary>Очищает профиль формы.</summary>
        /// <param name="form">Форма.</param>
        /// <param name="key">Ключ.</param>
        public static void ClearProfileValue(this MonoForm form, string key)
        {
			new Profile<object>().Remove(form.GetValueFullKey(key));
        }
        
		/// <summary>Делает представление вложенной формой.</summary>
		/// <param name="nestedForm">Вложенная форма.</param>
        /// <param name="container">Контрол контейнер представления.</param>
        public static void MakeFormNested(this NestedForm nestedForm, MonoHostContainer container)
        {
			// Detaches the form from any MDI parent, docks it to fill, removes its border and size
			// limits, and sets the container as its parent last, so the form enters the container
			// already restyled.
			if (nestedForm.MdiParent != null)
			{
				nestedForm.MdiParent = null;
			}
			nestedForm.Dock = MonoDockStyle.Fill;
			nestedForm.Size = container.Size;
			nestedForm.FormBorderStyle = MonoFormBorderStyle.None;
			nestedForm.MinimumSize = Size.Empty; //-V3066
			nestedForm.MaximumSize = Size.Empty; //-V3066
			nestedForm.AutoScrollMinSize = Size.Empty;//-V3066
			nestedForm.Parent = container;
        }

		/// <summary>Ищет контролы, удовлетворяющие заданному предикату.</summary>
		/// <param name="form">Форма поиска.</param>
		/// <param name="predicate">Предикат.</param>
		/// <returns>Найденные контролы.</returns>
        public static MonoControl[] FindControls(this MonoForm form, Predicate<MonoControl> predicate)
		{
			// The search is depth first and adds a match before its descendants; the form itself
			// is not tested. For form → panel → button, with both matching, the result is [panel,
			// button].
			var array = FindControlsInternal(form, predicate, new System.Collections.ArrayList());
			var baseControlArray = new MonoControl[array.Count];
			array.CopyTo(baseControlArray, 0); 
			return baseControlArray;
		}

		/// <summary>
		/// The same list is passed down the recursion and returned, collecting matches from every
		/// level.
		/// </summary>
		private static System.Collections.ArrayList FindControlsInternal(MonoControl control, Predicate<MonoControl> predicate, System.Collections.ArrayList foundControls)
        {
			foreach (MonoControl childControl in control.Controls)
			{
				if (predicate(childControl))
				{
					foundControls.Add(childControl);
				}
				foundControls = FindControlsInternal(childControl, predicate, foundControls);
			}
			return foundControls;
        }

        /// <summary>Размещает форму в заданной позиции относительно указателя мыши.</summary>
        /// <param name="form">Форма для размещения.</param>
		public static void SetPositionByCursor(this MonoForm form)
		{
			// Places the form with zero offsets from the cursor.
			form.SetPositionByCursor(0, 0);
		}
        
		/// <summary>Размещает форму в заданной позиции относительно указателя мыши.</summary>
		/// <param name="form">Форма для размещения.</param>
		/// <param name="dx">Смещение по оси X.</param>
		/// <param name="dy">Смещение по оси Y.</param>
		public static void SetPositionByCursor(this MonoForm form, int dx, int dy)
		{
		}

		/// <summary>Анимирует вкладку.</summary>
		/// <param name="form">Форма.</param>
		public static bool AnimateTab(this MonoForm form)
		{
			try
			{
				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>Отменяет анимацию вкладки.</summary>
		/// <param name="form">Форма.</param>
		public static bool StopAnimateTab(this MonoForm form)
		{
			try
			{
				return true;
			}
			catch
			{
				return false;
			}

		}
        #region *** Frame ***

        public static FrameInfo LoadFrameInfo(this MonoForm form, FrameType frameType)
        {
			// The icon is cloned so that the frame info does not hold the form's own Icon
			// instance.
			Icon icon = form.Icon == null ? null : (Icon)form.Icon.Clone();

			switch (frameType)
			{
				case FrameType.Group:
					return new GroupFrameInfo
							   {
								   Text = form.Text,
								   Icon = icon,
								   ExplorerType = ExplorerType.TabControl
							   };
				case FrameType.ChildForm:
				case FrameType.Dialog:
				case FrameType.MDI:
					// For a NestedFormView, its own border style and size limits are used instead
					// of those of the base form.
					var nestedFormView = form as NestedFormView;
					var formBorderStyle = nestedFormView == null ? form.FormBorderStyle : nestedFormView.FormBorderStyle;
					var minimumSize = nestedFormView == null ? form.MinimumSize : nestedFormView.MinimumSize;
					var maximumSize = nestedFormView == null ? form.MaximumSize : nestedFormView.MaximumSize;
					var autoScrollMinSize = nestedFormView == null ? form.AutoScrollMinSize : nestedFormView.AutoScrollMinSize;

					// WindowState and BorderStyle are mapped by position: the int value of the
					// form enum is used as an index into the values of the frame enum. The two
					// enums must list matching members in the same order, and an index past the
					// end throws IndexOutOfRangeException.
					return new FormFrameInfo
							   {
								   Text = form.Text,
								   Icon = icon,
								   Location = form.Location,
								   MinimumSize = minimumSize,
								   MaximumSize = maximumSize,
								   Size = form.Size,
								   AutoScrollMinSize = autoScrollMinSize,
								   WindowState = (FormFrameWindowState)Enum.GetValues(typeof(FormFrameWindowState)).GetValue((int)form.WindowState),
								   BorderStyle = (FormFrameBorderStyle)Enum.GetValues(typeof(FormFrameBorderStyle)).GetValue((int)formBorderStyle)
							   };
				// The form text also serves as the parent area pane key.
				case FrameType.Dockable:
					return new DockFrameInfo
							   {
								   Text = form.Text,
								   Icon = icon,
								   ChildPaneMode = ChildPaneMode.None,
								   ParentAreaPaneKey = form.Text
							   };
				// Other frame types carry only the text and the icon.
				default:
					return new FrameInfo
							   {
								   Text = form.Text,
								   Icon = icon
							   };
			}
		}

        public static void StoreFrameInfo(this MonoForm form, FormFrameInfo frameInfo)
        {
			// A null frame info leaves the form unchanged.
			if (frameInfo == null)
				return;

			form.Text = frameInfo.Text;
			form.Icon = frameInfo.Icon;
			// Values that are not set fall back to default(T): location (0,0), zero sizes, and
			// enum value 0, which maps to the first member by index.
			form.Location = frameInfo.Location.GetValueOrDefault();
			form.MinimumSize = frameInfo.MinimumSize.GetValueOrDefault();
			form.MaximumSize = frameInfo.MaximumSize.GetValueOrDefault();
			form.AutoScrollMinSize = frameInfo.AutoScrollMinSize.GetValueOrDefault();
			form.Size = frameInfo.Size.GetValueOrDefault();
			// This is the reverse of the positional mapping in LoadFrameInfo, so the member order
			// of the enums must match both ways.
			form.WindowState = (MonoFormWindowState)Enum.GetValues(typeof(MonoFormWindowState)).GetValue((int)frameInfo.WindowState.GetValueOrDefault());
			form.FormBorderStyle = (MonoFormBorderStyle)Enum.GetValues(typeof(MonoFormBorderStyle)).GetValue((int)frameInfo.BorderStyle.GetValueOrDefault());
        }
        #endregion

		/// <summary>Масштабирует форму согласно коэффициенту масштабирования.</summary>
		/// <param name="form">Форма.</param>
		public static void ScaleForm(this MonoForm form)
		{
			// AutoScaleMode is set before the design-time check, so it applies in the designer as
			// well.
			if (form == null) return;

			// обработка логики масштабирования будет осуществляться вручную, без использования стандартного механизма .NET-подхода
			// ввиду отсутствия необходимости автоматического масштабирования шрифта формы
			form.AutoScaleMode = AutoScaleMode.None;

			// At design time the method returns before the scaling factor is read.
			if (LicenseManager.UsageMode == LicenseUsageMode.Designtime) return;

			// получение коэффициента масштабирования для формы
			var factor = form.GetScalingFactor();
		}

		/// <summary>Устанавливает фабричным шрифт заданного контрола.</summary>
		/// <param name="control">Контрол.</param>
		public static void SetPlatformSpecificFont(this MonoControl control)
		{
			if (LicenseManager.UsageMode == LicenseUsageMode.Designtime) return;

			if (control == null) return;

			// Forms and panels keep their own font, but their children are still processed by the
			// loop below.
			if (!(control is MonoForm) && !(control is MonoPanel))
			{
				try
				{
					var style = control.Font.Style;
					var platformFont = CustomSettings<SystemSettings, PlatformConfigSection>.Config.Font;
					// The control's style is kept: a regular control takes the platform font as it
					// is, while a bold control with a regular platform font gets a bold copy of
					// it.
					control.Font = style == FontStyle.Regular ? platformFont : new Font(platformFont, platformFont.Style | style);
				}
				catch
				{
					// Any failure, such as unreadable configuration, falls back to the system
					// default font.
					control.Font = SystemFonts.DefaultFont;
				}
			}

			// обработка элементов управления контейнера
			foreach (MonoControl element in control.Controls)
				element.SetPlatformSpecificFont();
		}

		/// <summary>Устанавливает дефолтный шрифт заданного контрола.</summary>
		/// <param name="control">Контрол.</param>
		public static void SetDefaultFont(this MonoControl control)
		{
			// Unlike SetPlatformSpecificFont, this method resets every control, forms and panels
			// included, recursively.
			if (LicenseManager.UsageMode == LicenseUsageMode.Designtime) return;

			if (control == null) return;

			// обработка логики масштабирования будет осуществляться вручную, без использования стандартного механизма .NET-подхода
			// ввиду отсутствия необходимости автоматического масштабирования шрифта формы
			control.Font = SystemFonts.DefaultFont;

			// обработка элементов управления контейнера
			foreach (MonoControl element in control.Controls)
				element.SetDefaultFont();
		}
		#endregion
	}
}
