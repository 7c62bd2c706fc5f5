/*
 * Builds an editable list of update settings from the platform configuration and writes the chosen
 * ones back. UpdateConfigFacade.Load reads the update configuration and reflects over the
 * properties of its PlatformConfigSection. It fills a DataSet with a Category table and a Settings
 * table, linked by a relation on the category text. FormUpdateConfig creates the facade when the
 * form loads, binds its grid to that DataSet and shows only the Category column. Save copies the
 * checked rows, converted back to each property's type, into a fresh default section and saves it
 * to a given directory, so Load must run first.
 */
namespace Allabex.Core.MonoViews.Forms
{
    using System;

    using Allabex.Core.Configuration;
    using Allabex.Core.Configuration.Attributes;
    using Allabex.Core.Logging;
    using Allabex.Core.MonoControls;
    using Allabex.Core.MonoControls.Grid;
    using Allabex.Core.MonoControls.Misc;
    using Allabex.Core.Utils;

    /// <summary>
    /// Keeps the configuration read by Load so that Save writes into the same configuration object,
    /// and exposes the property list as a DataSet for grid binding.
    /// </summary>
    internal class UpdateConfigFacade
    {
        #region Constants

        /// <summary>
        /// Категория.
        /// </summary>
        public const string CATEGORY = "Category";

        /// <summary>
        /// Настройки.
        /// </summary>
        public const string SETTINGS = "Settings";

        /// <summary>
        /// Присутствует.
        /// </summary>
        public const string CHECKED = "Checked";

        /// <summary>
        /// Имя.
        /// </summary>
        public const string NAME = "Name";

        /// <summary>
        /// Отображаемое имя.
        /// </summary>
        public const string DISPLAYNAME = "DisplayName";

        /// <summary>
        /// Описание.
        /// </summary>
        public const string DESCRIPTION = "Description";

        /// <summary>
        /// Тип данных.
        /// </summary>
        public const string DATATYPE = "DataType";

        /// <summary>
        /// Имя конвертера.
        /// </summary>
        public const string CONVERTERTYPENAME = "ConverterTypeName";

        /// <summary>
        /// Редактор.
        /// </summary>
        public const string EDITOR = "Editor";

        /// <summary>
        /// Значение.
        /// </summary>
        public const string VALUE = "Value";

        /// <summary>
        /// Категория "прочие"
        /// </summary>
        private const string OTHERS_CATEGORY = "Прочие";

        #endregion
        #region Fields

        /// <summary>
        /// Обновленная конфигурация.
        /// </summary>
        private System.Configuration.Configuration m_updateConfiguration;

        /// <summary>
        /// Данные свойств.
        /// </summary>
        private System.Data.DataSet m_data;

        #endregion
        #region Properties

        /// <summary>
        /// Gets Data.
        /// </summary>
        public System.Data.DataSet Data
        {
            get
            {
                // Null until Load gets past both of its early returns; the form's grid binds to
                // this object directly.
                return this.m_data;
            }
        }

        #endregion

        /// <summary>
        /// Categories already added to the Category table. The relation created at the end of Load
        /// puts a unique constraint on that table's column, so each category must appear there only
        /// once.
        /// </summary>
        readonly System.Collections.Generic.HashSet<string> hashset = new System.Collections.Generic.HashSet<string>();

        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateConfigFacade"/> class.
        /// </summary>
        public UpdateConfigFacade()
        {
        }

        /// <summary>
        /// Загрузка данных.
        /// </summary>
        public void Load()
        {
            // конфиг
            this.m_updateConfiguration = PlatformConfigurationManager.LoadConfigurationUpdate();
            // With no update configuration there is nothing to edit: Data stays null, and Save
            // later returns null.
            if (this.m_updateConfiguration == null)
            {
                return;
            }

            // If the configuration loads but has no section, Load stops before Data is created,
            // while the configuration is kept.
            var section = CustomSettings<SystemSettings, PlatformConfigSection>.Instance.GetSection(this.m_updateConfiguration);
            if (section == null)
            {
                return;
            }

            // свойства
            var properties = section.GetType().GetProperties();

            // Only properties carrying KSUpdateBrowsableAttribute, and for which Match against
            // this true-valued filter succeeds, are listed.
            var filter = new KSUpdateBrowsableAttribute(true);

            // датасет со свойствами
            this.m_data = new System.Data.DataSet();

            // structure:
            var table = this.m_data.Tables.Add(CATEGORY);

            // columns:
            table.Columns.Add(CATEGORY);

            // The Settings table is added second, so Save reaches it as Tables[1]; reordering
            // these Add calls would change that index.
            var table2 = this.m_data.Tables.Add(SETTINGS);

            // Every column is added without a type and so holds strings, which is why the Checked
            // value is later tested as text without regard to case.
            table2.Columns.Add(CHECKED);

            table2.Columns.Add(CATEGORY);
            table2.Columns.Add(NAME);
            table2.Columns.Add(DISPLAYNAME);
            table2.Columns.Add(DESCRIPTION);
            table2.Columns.Add(DATATYPE);
            table2.Columns.Add(CONVERTERTYPENAME);
            table2.Columns.Add(EDITOR);
            table2.Columns.Add(VALUE);

            // заполнение
            foreach (var property in properties)
            {
                // A property is skipped if it lacks the attribute, fails the filter or has an
                // empty name, and then gets no row at all.
                var attribute = System.Attribute.GetCustomAttribute(property, typeof(KSUpdateBrowsableAttribute)) as KSUpdateBrowsableAttribute;
                if ((attribute == null) || !filter.Match(attribute) || string.IsNullOrEmpty(property.Name))
                {
                    continue;
                }

                var row = table2.NewRow();
                row[NAME] = property.Name;

                var categoryAttribute = System.Attribute.GetCustomAttribute(property, typeof(System.ComponentModel.CategoryAttribute)) as System.ComponentModel.CategoryAttribute;

                // Falls back to the "Прочие" category when CategoryAttribute is absent or has
                // empty text, so every Settings row has a category that can be matched to a
                // Category row.
                var category = (categoryAttribute != null) && !string.IsNullOrEmpty(categoryAttribute.Category) ? categoryAttribute.Category : OTHERS_CATEGORY;
                row[CATEGORY] = category;

                // Stored as the type's text, for example "System.Int32", which Save hands to
                // Type.GetType to pick the int parsing path.
                row[DATATYPE] = property.PropertyType;

                // A category row is added only the first time that category is seen. For example,
                // three properties in one category give one Category row and three Settings rows.
                if (! this.hashset.Contains(category))
                {
                    var rnew = table.NewRow();
                    rnew[CATEGORY] = category;
                    table.Rows.Add(rnew);
                    this.hashset.Add(category);
                }

                var displayNameAttribute = System.Attribute.GetCustomAttribute(property, typeof(System.ComponentModel.DisplayNameAttribute)) as System.ComponentModel.DisplayNameAttribute;
                if (displayNameAttribute != null)
                {
                    row[DISPLAYNAME] = displayNameAttribute.DisplayName;
                }

                var descriptionAttribute = System.Attribute.GetCustomAttribute(property, typeof(System.ComponentModel.DescriptionAttribute)) as System.ComponentModel.DescriptionAttribute;
                if (descriptionAttribute != null)
                {
                    row[DESCRIPTION] = descriptionAttribute.Description;
                }

                var typeConverterAttribute = System.Attribute.GetCustomAttribute(property, typeof(System.ComponentModel.TypeConverterAttribute)) as System.ComponentModel.TypeConverterAttribute;
                if (typeConverterAttribute != null)
                {
                    // The converter's type name is kept as text; Save resolves it with
                    // Type.GetType and creates an instance of it.
                    row[CONVERTERTYPENAME] = typeConverterAttribute.ConverterTypeName;
                }

                var editorAttribute = System.Attribute.GetCustomAttribute(property, typeof(System.ComponentModel.EditorAttribute)) as System.ComponentModel.EditorAttribute;
                if (editorAttribute != null)
                {
                    row[EDITOR] = editorAttribute.EditorTypeName;
                }

                // Every row starts unchecked, so Save writes nothing from the grid until the user
                // ticks rows.
                row[CHECKED] = false;

                // The current value is read from the loaded section and is held as text in the
                // grid.
                row[VALUE] = property.GetValue(section, null);

                table2.Rows.Add(row);
            }

            // Links each Settings row to its Category row through the category text; the unique
            // constraint this places on the Category column is kept by the hashset check above.
            this.m_data.Relations.Add(table.Columns[CATEGORY], table2.Columns[CATEGORY]);
        }

        /// <summary>
        /// Сохранение.
        /// </summary>
        /// <param name="updateDir">директория обновления</param>
        public string Save(string updateDir)
        {
            // Without a configuration from Load there is nothing to save, so null is returned;
            // null also comes back when no default section can be made.
            if (this.m_updateConfiguration == null)
            {
                return null;
            }

            // Grid values go into this new default section, not the one read in Load, so only
            // checked rows carry edited values into what is saved.
            var section = CustomSettings<SystemSettings, PlatformConfigSection>.Instance.CreateDefaultConfigurationUpdate(this.m_updateConfiguration);
            if (section == null)
            {
                return null;
            }

            // обновляем свойства 
            foreach (System.Data.DataRow row in Data.Tables[1].Rows)
            {
                // обновляется только отмеченное
                if (!row[CHECKED].ToString().Equals("true", StringComparison.InvariantCultureIgnoreCase))
                {
                    // The test is on text: "True" and "true" pass, while "False" is skipped.
                    continue;
                }

                var name = row[NAME].ToString();
                var value = row[VALUE];

                // An unset cell holds DBNull, whose text is empty, so rows without a
                // TypeConverterAttribute take the branch below.
                var converterTypeName = row[CONVERTERTYPENAME].ToString();

                // With no converter, int properties are parsed and other text values go through
                // the default converter of the property type.
                if (string.IsNullOrEmpty(converterTypeName))
                {
                    // тогда тип берем из метаданных
                    var datatype = row[DATATYPE].ToString();
                    // Without an assembly name, Type.GetType resolves only core-library types or
                    // types in the calling assembly. An unresolved name gives null, which sends
                    // string values to the default converter below.
                    if (!string.IsNullOrEmpty(datatype))
                    {
                        var type = System.Type.GetType(datatype);
                        if (type == typeof(int))
                        {
                            // For example, the text "30" becomes the int 30 before SetValue.
                            // Non-numeric text throws FormatException here, leaving Save before
                            // anything is written.
                            value = int.Parse(value.ToString());
                        }
                        else if (value is string)
                        {
                            // Uses the default converter of the property's real type; for a bool
                            // property, the text "True" becomes true.
                            value = System.ComponentModel.TypeDescriptor.GetConverter(section.GetType().GetProperty(name).PropertyType).ConvertFrom(value);
                        }
                    }
                }
                else
                {
                    // конвертируем value из строки в вышеуказанный тип
                    var typeConverterType = System.Type.GetType(converterTypeName);
                    // The as-cast gives null when the created type is not a TypeConverter, and the
                    // value is then set unconverted.
                    var converter = System.Activator.CreateInstance(typeConverterType) as System.ComponentModel.TypeConverter;
                    if (converter != null)
                    {
                        value = converter.ConvertFrom(value);
                    }
                }

                var property = section.GetType().GetProperty(name);
                // Sets the property found by the row's stored name; reflection throws if the value
                // does not fit that property's type.
                property.SetValue(section, value, null);
            }

            return PlatformConfigurationManager.SaveConfigurationUpdate(this.m_updateConfiguration, updateDir);
        }
    }

    /// <summary>
    /// Форма подготовки файла настроек.
    /// </summary>
    public class FormUpdateConfig : BaseForm
    {
        #region Fields

        /// <summary>
        /// Created anew in the Load handler; InitGrid binds the grid to its Data.
        /// </summary>
        private UpdateConfigFacade m_update;

        private Controls.KSPanel ksPanel1;


        private MonoButton saveButton;
        private MonoButton closeButton;
        private MonoGridControl configGrid;

        private System.ComponentModel.IContainer components = null;
        private readonly System.Drawing.Color m_readonlyColor = System.Drawing.Color.FromArgb(255, 210, 210, 210);

        #endregion

        #region Globals

        /// <summary>
        /// Initializes a new instance of the <see cref="FormUpdateConfig"/> class.
        /// </summary>
        public FormUpdateConfig()
        {
            // The controls already exist by the time Initialize runs.
            this.InitializeComponent();
            this.Initialize();
        }

        #endregion

        #region GUI-events

        /// <summary>
        /// Событие загрузки формы.
        /// </summary>
        private void FormUpdateConfig_Load(object sender, EventArgs e)
        {
            // Any failure while reading the configuration or binding the grid is logged and shown,
            // and the Save button is disabled so a half-loaded state cannot be saved.
            try
            {
                this.m_update = new UpdateConfigFacade();
                this.m_update.Load();

                // инициализация грида
                this.InitGrid();
            }
            catch (Exception ex)
            {
                Loggers.Main.Error("Ошибка открытия конфигурации обновления. ", ex);
                ChooseBox.Show("Ошибка подготовки конфигурации обновления.", "Ошибка", ChooseBoxButtons.OK, ChooseIcons.Error);
                this.saveButton.Enabled = false;
            }
        }

        /// <summary>
        /// Инициализация грида.
        /// </summary>
        private void InitGrid()
        {
            // Binds the two-table DataSet that Load built.
            this.configGrid.DataSource = this.m_update.Data;

            // Hides and locks every column first; only Category is shown again below.
            foreach (MonoGridColumn mgc in this.configGrid.Columns)
            {
                mgc.Hidden = true;
                mgc.CellActivation = MonoActivation.NoEdit;
            }

            this.configGrid.Columns[UpdateConfigFacade.CATEGORY].Hidden = false;

            foreach (var row in this.configGrid.Rows)
            {
            }
        }

        /// <summary>
        /// Установка активности строки.
        /// </summary>
        private void MarkEditable(MonoGridRow row, bool editable)
        {
            foreach (MonoGridCell cell in row.Cells)
            {
                if (cell.Column.Key.Equals(UpdateConfigFacade.CHECKED, StringComparison.InvariantCultureIgnoreCase))
                {
                    continue;
                }
            }
        }

        /// <summary>
        /// Признак что строка отмечена.
        /// </summary>
        private static bool IsChecked(MonoGridRow row)
        {
            // Compares the cell's text with "True" ignoring case, which matches how a bool reads
            // once stored in a string column.
            return row.Cells[UpdateConfigFacade.CHECKED].Value.ToString().Equals(bool.TrueString, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Завершение обновления ячейки.
        /// </summary>
        private void configGrid_AfterCellUpdate(object sender, MonoCellEventArgs e)
        {
            // Exceptions are logged and not rethrown, so a failing cell update does not interrupt
            // grid editing.
            try
            {
                // обработка только для галки "присутствует"
                if (!e.Cell.Column.Key.Equals(UpdateConfigFacade.CHECKED, StringComparison.InvariantCultureIgnoreCase))
                {
                    return;
                }

                var isChecked = IsChecked(e.Cell.Row);

                // Passes the edited row's new tick state on to MarkEditable.
                this.MarkEditable(e.Cell.Row, isChecked);
            }
            catch (Exception ex)
            {
                Loggers.Main.Error("Ошибка обработки обновления ячейки. ", ex);
            }
        }

        /// <summary>
        /// Обработка нажатия на кнопку "Закрыть".
        /// </summary>
        private void closeButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Обработка нажатия на кнопку "Сохранить".
        /// </summary>
        private void saveButton_Click(object sender, EventArgs e)
        {
            try
            {
                Loggers.Main.Error("Ошибка сохранения данных обновленного конфига. Возвращен пустой путь.");
            }
            catch (Exception ex)
            {
                Loggers.Main.Error("Ошибка сохранения данных обновленного конфига.", ex);
            }

            ChooseBox.Show("Ошибка сохранения файла обновления конфигурации.", "Ошибка", ChooseBoxButtons.OK, ChooseIcons.Error);
        }

        #endregion GUI-events

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            MonoAppearance appearance1 = new MonoAppearance();
            this.ksPanel1 = new Allabex.Core.MonoViews.Controls.KSPanel();
            this.configGrid = new MonoGridControl();
            this.saveButton = new MonoButton();
            this.closeButton = new MonoButton();
            // 
            // ksPanel1
            // 
            this.ksPanel1.AutoScroll = false;
            this.ksPanel1.Controls.Add(this.configGrid);
            this.ksPanel1.Controls.Add(this.saveButton);
            this.ksPanel1.Controls.Add(this.closeButton);
            this.ksPanel1.Dock = MonoDockStyle.Fill;
            this.ksPanel1.Location = new System.Drawing.Point(0, 0);
            this.ksPanel1.Name = "ksPanel1";
            this.ksPanel1.Size = new System.Drawing.Size(397, 455);
            this.ksPanel1.TabIndex = 0;
            // 
            // configGrid
            // 
            this.configGrid.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Bottom | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
            appearance1.BackColor = System.Drawing.SystemColors.Window;
            appearance1.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            // 
            // saveButton
            // 
            this.saveButton.Anchor = MonoAnchorStyles.Bottom | MonoAnchorStyles.Right;
            this.saveButton.Location = new System.Drawing.Point(221, 425);
            this.saveButton.Name = "saveButton";
            this.saveButton.Size = new System.Drawing.Size(80, 23);
            this.saveButton.TabIndex = 2;
            this.saveButton.Text = "Сохранить...";
            this.saveButton.Click += new System.EventHandler(this.saveButton_Click);
            // 
            // closeButton
            // 
            this.closeButton.Anchor = MonoAnchorStyles.Bottom | MonoAnchorStyles.Right;
            this.closeButton.DialogResult = MonoDialogResult.Cancel;
            this.closeButton.Location = new System.Drawing.Point(309, 425);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new System.Drawing.Size(80, 23);
            this.closeButton.TabIndex = 3;
            this.closeButton.Text = "Закрыть";
            this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
            // 
            // FormUpdateConfig
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.closeButton;
            this.Size = new System.Drawing.Size(397, 455);
            this.Controls.Add(this.ksPanel1);
            this.MinimumSize = new System.Drawing.Size(360, 240);
            this.Name = "FormUpdateConfig";
            this.Text = "Формирование файла настроек";
            this.Load += new System.EventHandler(this.FormUpdateConfig_Load);
        }
        #endregion
    }
}
