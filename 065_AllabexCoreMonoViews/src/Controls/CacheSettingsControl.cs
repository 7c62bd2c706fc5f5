/*
 * Builds a settings panel for cache placement and per-item caching flags, backed by the shared
 * CustomSettings<SystemSettings, PlatformConfigSection>.Config object. The constructor lays out
 * the designer controls, then adds one bound check box for each configuration property marked for
 * caching. It then refills the storage-type combo with LocationItem values and preselects the
 * configured type. Each change of the combo text runs a handler that reads
 * SelectedCacheStorageType, shows or hides the server block, resizes the top panel and enables the
 * caching block.
 */
namespace Allabex.Core.MonoViews.Controls
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Reflection;
	using MonoControls;
	using Allabex.Core.Configuration;
	using Allabex.Core.Configuration.Attributes;
	using Allabex.Core.MonoControls.MonoGtkEditors;
	using Allabex.Core.MonoViews.UI;
	using Utils;
	using Allabex.Core.Utils;

	/// <summary>
	/// Элемент формы для управления параметрами кэширования.
	/// </summary>
	public class CacheSettingsControl : MonoUserControl
	{
		/// <summary>
		/// Элемент композиции.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Отступ для атрибутов.
		/// </summary>
		private const int ATTR_INDENT = 15;

		/// <summary>
		/// Первоначальная высота панели настроек.
		/// </summary>
		private readonly int m_initPanelHeight;

		/// <summary>
		/// Создает экземпляр класса CacheSettingsControl.
		/// </summary>
		public CacheSettingsControl()
		{
			this.InitializeComponent();
			
			// Runs after InitializeComponent because the check boxes are positioned from
			// labelCaching and added into ugbCashing.
			this.BindCacheSettings(CustomSettings<SystemSettings, PlatformConfigSection>.Config);

			// Drops the plain strings the designer put in the list, so every item is a
			// LocationItem and the cast in SelectedCacheStorageType holds.
			cmbCacheStorageType.Items.Clear();
			cmbCacheStorageType.TextChanged += this.OnCmbCacheStorageTypeSelectedIndexChanged;

			// Captured before the loop below can select an item, because the handler sizes panel1
			// from this value and may shrink it. Here it holds the designer height of 98.
			m_initPanelHeight = this.panel1.Height;

			foreach (KeyValuePair<CacheStorageType, DescriptionAttribute> item in
				EnumUtils.GetEnumAttributes<CacheStorageType, DescriptionAttribute>())
			{
				// Every enum value that has a DescriptionAttribute becomes an item, and its
				// caption comes from LocationItem.ToString.
				var cacheTypeComboItem = this.cmbCacheStorageType.Items.Add(new LocationItem(item.Key));

				if (item.Key == CustomSettings<SystemSettings, PlatformConfigSection>.Config.CacheStorageType)
				{
					this.cmbCacheStorageType.SelectedIndex = cacheTypeComboItem.ListIndex;
				}
			}

			// Each of the three server editors shares the Enter handler defined in LoginView.
			this.uteCacheServer.Enter += LoginView.Control_Enter;
			this.uteCacheServerPort.Enter += LoginView.Control_Enter;
			this.CacheServiceTimeout.Enter += LoginView.Control_Enter;
		}

		/// <summary>
		/// Текущий тип размещения кэша.
		/// </summary>
		public CacheStorageType SelectedCacheStorageType
		{
			get
			{
				// Returns -1 cast to the enum when nothing is selected; the handler treats that
				// value as "no choice".
				return cmbCacheStorageType.SelectedItem != null
						   ? ((LocationItem)cmbCacheStorageType.SelectedItem.DataValue).CacheStorageType
						   : (CacheStorageType)(-1);
			}
		}

		/// <summary>
		/// Событие выбора варианта для размещения кэша.
		/// </summary>
		/// <param name="sender">Источник события.</param>
		/// <param name="eventArgs">Аргументы события.</param>
		private void OnCmbCacheStorageTypeSelectedIndexChanged(object sender, EventArgs eventArgs)
		{
			CacheStorageType newSelectedType = this.SelectedCacheStorageType;

			this.ugbCacheServer.Visible = newSelectedType == CacheStorageType.WebService;
			// With the designer sizes 98 and 63, picking a non-WebService type gives 98 - 63 = 35.
			// Picking WebService restores 98.
			this.panel1.Height = !this.ugbCacheServer.Visible
									 ? m_initPanelHeight - this.ugbCacheServer.Height
									 : m_initPanelHeight;
			// The caching check boxes are disabled only while no type is selected.
			this.ugbCashing.Enabled = (int)newSelectedType != -1;
		}

		/// <summary>
		/// Построеник элементов привязки к полям объекта.
		/// </summary>
		/// <param name="platformConfigSection">Объект файла конфигурации.</param>
		private void BindCacheSettings(PlatformConfigSection platformConfigSection)
		{
			// Only the public properties of the runtime type are scanned.
			PropertyInfo[] properties = platformConfigSection.GetType().GetProperties();

			// The first check box sits 20 px below the label. With labelCaching.Top = 3 the boxes
			// go at 23, 43, 63 and so on.
			int top = this.labelCaching.Top + 20;
			foreach (PropertyInfo info in properties)
			{
				Attribute attrGeneral = Attribute.GetCustomAttribute(info, typeof(CategoryAttribute));
				Attribute attrCustom = Attribute.GetCustomAttribute(info, typeof(KSAttribute));

				// A property gets a box only when its category matches "Кэширование" ignoring case
				// and its KSAttribute is present with Browsable set.
				if (attrGeneral != null && "Кэширование".Equals(((CategoryAttribute)attrGeneral).Category, StringComparison.OrdinalIgnoreCase) &&
					attrCustom != null && ((KSAttribute)attrCustom).Browsable)
				{
					var checkBox = new MonoCheckEditor { Width = this.ugbCashing.Width - 40, Top = top, Left = ATTR_INDENT };
					top += 20;

					Attribute attrDisplayName = Attribute.GetCustomAttribute(info, typeof(DisplayNameAttribute));
					// The property must also carry a DisplayNameAttribute, because its value is
					// cast and used here without a check.
					checkBox.Text = ((DisplayNameAttribute)attrDisplayName).DisplayName;

					// Binds Checked to the property of the same name on the shared Config.
					// OnPropertyChanged writes each click straight back to the configuration.
					var binding = checkBox.DataBindings.Add(
						"Checked",
						CustomSettings<SystemSettings, PlatformConfigSection>.Config, info.Name);
					binding.DataSourceUpdateMode = MonoDataSourceUpdateMode.OnPropertyChanged;

					ugbCashing.Controls.Add(checkBox);
				}
			}
		}

		/// <summary>
		/// Высвобождает все используемые ресурсы.
		/// </summary>
		/// <param name="disposing">Значение false освобождает только неуправляемые ресурсы.</param>
		protected override void Dispose(bool disposing)
		{
			// The components container is released only on an explicit dispose. The base call
			// always runs.
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}

			base.Dispose(disposing);
		}

		#region Назначение классу Windows Forms.Веб вложение

		/// <summary>
		/// Обязательный метод для поддержки конструктора. Не изменяйте содержимое данного метода в
		/// редакторе кода.
		/// </summary>
		private void InitializeComponent()
		{
			this.cachePanel = new MonoPanel();
			this.panel1 = new MonoPanel();
			this.ugbCacheServer = new MonoPanel();
			this.CacheServiceTimeout = new MonoNumericUpDown();
			this.uteCacheServer = new MonoTextEditor();
			this.label22 = new MonoLabel();
			this.label21 = new MonoLabel();
			this.uteCacheServerPort = new MonoNumericUpDown();
			this.label20 = new MonoLabel();
			this.label19 = new MonoLabel();
			this.cmbCacheStorageType = new MonoComboEditor();
			this.label1 = new MonoLabel();
			this.ugbCashing = new MonoPanel();
			this.labelCaching = new MonoLabel();
			this.ksSeparatorLine2 = new KSSeparatorLine();
			this.cachePanel.SuspendLayout();
			this.panel1.SuspendLayout();
			this.ugbCacheServer.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.CacheServiceTimeout)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.uteCacheServerPort)).BeginInit();
			this.ugbCashing.SuspendLayout();
			this.SuspendLayout();
			// 
			// cachePanel
			// 
			this.cachePanel.Controls.Add(this.ugbCashing);
			this.cachePanel.Controls.Add(this.panel1);
			this.cachePanel.Dock = MonoDockStyle.Fill;
			this.cachePanel.Location = new System.Drawing.Point(0, 0);
			this.cachePanel.Name = "cachePanel";
			this.cachePanel.Size = new System.Drawing.Size(345, 345);
			this.cachePanel.TabIndex = 1;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.ugbCacheServer);
			this.panel1.Controls.Add(this.cmbCacheStorageType);
			this.panel1.Controls.Add(this.label1);
			this.panel1.Dock = MonoDockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(345, 98);
			this.panel1.TabIndex = 17;
			// 
			// ugbCacheServer
			// 
			this.ugbCacheServer.Controls.Add(this.CacheServiceTimeout);
			this.ugbCacheServer.Controls.Add(this.uteCacheServer);
			this.ugbCacheServer.Controls.Add(this.label22);
			this.ugbCacheServer.Controls.Add(this.label21);
			this.ugbCacheServer.Controls.Add(this.uteCacheServerPort);
			this.ugbCacheServer.Controls.Add(this.label20);
			this.ugbCacheServer.Controls.Add(this.label19);
			this.ugbCacheServer.Dock = MonoDockStyle.Bottom;
			this.ugbCacheServer.Location = new System.Drawing.Point(0, 35);
			this.ugbCacheServer.Name = "ugbCacheServer";
			this.ugbCacheServer.Size = new System.Drawing.Size(345, 63);
			this.ugbCacheServer.TabIndex = 309;
			// 
			// CacheServiceTimeout
			// 
			this.CacheServiceTimeout.Location = new System.Drawing.Point(162, 34);
			this.CacheServiceTimeout.Maximum = new decimal(new int[] {
            3600,
            0,
            0,
            0});
			this.CacheServiceTimeout.Name = "CacheServiceTimeout";
			this.CacheServiceTimeout.Size = new System.Drawing.Size(72, 20);
			this.CacheServiceTimeout.TabIndex = 5;
			this.CacheServiceTimeout.TextAlign = MonoHorizontalAlignment.Right;
			// 
			// uteCacheServer
			// 
			this.uteCacheServer.Location = new System.Drawing.Point(66, 8);
			this.uteCacheServer.Name = "uteCacheServer";
			this.uteCacheServer.Size = new System.Drawing.Size(168, 20);
			this.uteCacheServer.TabIndex = 3;
			// 
			// label22
			// 
			this.label22.AutoSize = true;
			this.label22.Location = new System.Drawing.Point(11, 10);
			this.label22.Name = "label22";
			this.label22.Size = new System.Drawing.Size(47, 13);
			this.label22.TabIndex = 55;
			this.label22.Text = "Сервер:";
			this.label22.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f);
			this.label22.BackColor = System.Drawing.Color.Transparent;
			// 
			// label21
			// 
			this.label21.AutoSize = true;
			this.label21.Location = new System.Drawing.Point(243, 11);
			this.label21.Name = "label21";
			this.label21.Size = new System.Drawing.Size(35, 13);
			this.label21.TabIndex = 56;
			this.label21.Text = "Порт:";
			this.label21.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f);
			this.label21.BackColor = System.Drawing.Color.Transparent;
			// 
			// uteCacheServerPort
			// 
			this.uteCacheServerPort.Location = new System.Drawing.Point(284, 8);
			this.uteCacheServerPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
			this.uteCacheServerPort.Name = "uteCacheServerPort";
			this.uteCacheServerPort.Size = new System.Drawing.Size(55, 20);
			this.uteCacheServerPort.TabIndex = 4;
			this.uteCacheServerPort.TextAlign = MonoHorizontalAlignment.Right;
			// 
			// label20
			// 
			this.label20.AutoSize = true;
			this.label20.Location = new System.Drawing.Point(11, 36);
			this.label20.Name = "label20";
			this.label20.Size = new System.Drawing.Size(98, 13);
			this.label20.TabIndex = 57;
			this.label20.Text = "Таймаут сервера:";
			this.label20.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f);
			this.label20.BackColor = System.Drawing.Color.Transparent;
			// 
			// label19
			// 
			this.label19.AutoSize = true;
			this.label19.Location = new System.Drawing.Point(240, 36);
			this.label19.Name = "label19";
			this.label19.Size = new System.Drawing.Size(42, 13);
			this.label19.TabIndex = 3;
			this.label19.Text = "секунд";
			this.label19.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f);
			this.label19.BackColor = System.Drawing.Color.Transparent;
			// 
			// cmbCacheStorageType
			// 
			this.cmbCacheStorageType.AutoCompleteMode = MonoAutoCompleteMode.SuggestAppend;
			this.cmbCacheStorageType.AutoCompleteSource = MonoAutoCompleteSource.ListItems;
			this.cmbCacheStorageType.DropDownStyle = MonoDropDownStyle.DropDown;
			this.cmbCacheStorageType.Items.AddRange(new object[] {
            "Web-сервис",
            "База данных",
            "Каталог с файлами"});
			this.cmbCacheStorageType.Location = new System.Drawing.Point(122, 10);
			this.cmbCacheStorageType.Name = "cmbCacheStorageType";
			this.cmbCacheStorageType.Size = new System.Drawing.Size(217, 21);
			this.cmbCacheStorageType.TabIndex = 307;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(11, 13);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(105, 13);
			this.label1.TabIndex = 308;
			this.label1.Text = "Размещение кэша:";
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f);
			this.label1.BackColor = System.Drawing.Color.Transparent;
			// 
			// ugbCashing
			// 
			this.ugbCashing.Controls.Add(this.labelCaching);
			this.ugbCashing.Controls.Add(this.ksSeparatorLine2);
			this.ugbCashing.Dock = MonoDockStyle.Fill;
			this.ugbCashing.Location = new System.Drawing.Point(0, 98);
			this.ugbCashing.Name = "ugbCashing";
			this.ugbCashing.Size = new System.Drawing.Size(345, 247);
			this.ugbCashing.TabIndex = 18;
			// 
			// labelCaching
			// 
			this.labelCaching.AutoSize = true;
			this.labelCaching.ForeColor = System.Drawing.Color.MediumBlue;
			this.labelCaching.Location = new System.Drawing.Point(11, 3);
			this.labelCaching.Name = "labelCaching";
			this.labelCaching.Size = new System.Drawing.Size(72, 13);
			this.labelCaching.TabIndex = 63;
			this.labelCaching.Text = "Кэшировать:";
			this.labelCaching.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f);
			this.labelCaching.BackColor = System.Drawing.Color.Transparent;
			// 
			// ksSeparatorLine2
			// 
			this.ksSeparatorLine2.Location = new System.Drawing.Point(85, 11);
			this.ksSeparatorLine2.Name = "ksSeparatorLine2";
			this.ksSeparatorLine2.Orientation = MonoOrientation.Horizontal;
			this.ksSeparatorLine2.Size = new System.Drawing.Size(254, 2);
			this.ksSeparatorLine2.TabIndex = 62;
			this.ksSeparatorLine2.TabStop = false;
			// 
			// CacheSettingsControl
			// 
			this.AutoSize = true;
			this.Controls.Add(this.cachePanel);
			this.Name = "CacheSettingsControl";
			this.Size = new System.Drawing.Size(345, 345);
			this.cachePanel.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.ugbCacheServer.ResumeLayout(false);
			this.ugbCacheServer.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.CacheServiceTimeout)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.uteCacheServerPort)).EndInit();
			this.ugbCashing.ResumeLayout(false);
			this.ugbCashing.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion Назначение классу Windows Forms.Веб вложение
		/// <summary>
		/// The server, port and timeout editors are internal, so other code in the assembly can
		/// reach them. This class does not bind them itself.
		/// </summary>
		private MonoPanel cachePanel;
		private MonoPanel ugbCashing;
		private MonoLabel labelCaching;
		private KSSeparatorLine ksSeparatorLine2;
		private MonoPanel panel1;
		private MonoPanel ugbCacheServer;
		internal MonoNumericUpDown CacheServiceTimeout;
		internal MonoTextEditor uteCacheServer;
		private MonoLabel label22;
		private MonoLabel label21;
		internal MonoNumericUpDown uteCacheServerPort;
		private MonoLabel label20;
		private MonoLabel label19;
		private MonoComboEditor cmbCacheStorageType;
		private MonoLabel label1;

		/// <summary>
		/// Элемент для выбора в списке.
		/// </summary>
		[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 1)]
		private struct LocationItem
		{
			/// <summary>
			/// Тип кэширования.
			/// </summary>
			private CacheStorageType cacheStorageType;

			/// <summary>
			/// Свойство для определения типа кэширования.
			/// </summary>
			public CacheStorageType CacheStorageType
			{
				get { return this.cacheStorageType; }
				private set { this.cacheStorageType = value; }
			}

			/// <summary>
			/// Конструктор для заполнения полей объекта.
			/// </summary>
			/// <param name="type">Тип кэширования.</param>
			public LocationItem(CacheStorageType type)
			{
				// C# requires a struct's fields to be assigned before a constructor calls the
				// private property setter on this.
				this.cacheStorageType = default(CacheStorageType);
				this.CacheStorageType = type;
			}

			/// <summary>
			/// Возвращает строковое описание элемента списка.
			/// </summary>
			/// <returns>Описание элемента списка.</returns>
			public override string ToString()
			{
				// Items whose enum value has a DefaultValueAttribute equal to 1 get the "
				// (рекомендуется)" suffix. All other items show only their description.
				var attribute = EnumUtils.GetEnumAttribute<DefaultValueAttribute>(this.CacheStorageType);
				string localName = EnumUtils.GetEnumDescription(this.CacheStorageType);

				return attribute != null && (int)attribute.Value == 1 ? localName + " (рекомендуется)" : localName;
			}
		}
	}
}
