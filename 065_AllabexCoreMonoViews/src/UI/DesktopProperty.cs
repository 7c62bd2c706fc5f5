/*
 * Adapts a DesktopBookmark, or a pair of widget settings, into objects a property grid can edit,
 * with display names, categories and converters given by attributes. DesktopProperty keeps no
 * values of its own: each desktop setting reads from and writes to the wrapped bookmark. Label
 * line count and text width are clamped into range on both read and write, so reading can correct
 * the bookmark as a side effect. WidgetProperty instead holds its period and header flag in its
 * own fields, which the caller copies out after editing.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using Allabex.Core.Configuration;
using Allabex.Core.DomainObjects.Bookmark;
using Allabex.Core.Utils.TypeConverters;

namespace Allabex.Core.MonoViews.UI
{
    /// <summary>
    /// Определяет настройки робочего стола.
    /// </summary>
    public class DesktopProperty : ConfigurationSection
    {
        /// <summary>
        /// The bookmark being edited is shared with the caller, so every change made through the
        /// grid lands on it directly; no member checks it for null.
        /// </summary>
        private DesktopBookmark m_desktopBookmark;

        public DesktopProperty(DesktopBookmark desktopBookmark)
        {
            m_desktopBookmark = desktopBookmark;
        }

        #region DesktopProperty Свойства

        /// <summary>
        /// Шрифт текста иконок рабочего стола
        /// </summary>
        [DisplayName("Шрифт")]
        [Description("Шрифт, используемый в названиях иконок")]
        [Category("Внешний вид")]
        [DefaultValue(typeof(Font), "Arial, 9pt")]
        [Browsable(true)]
        [TypeConverter(typeof(FontConverter))]
        public virtual Font Font
        {
            get
            {
                // When the bookmark has no font, one with the platform's configured family and
                // size is built and stored back into the bookmark, so the first read saves the
                // default as a custom value.
                Font font = m_desktopBookmark.Font;
                if (font == null) // custom value wasn't found
                {
                    Font defaultFont = new Font(CustomSettings<SystemSettings, PlatformConfigSection>.Config.Font.FontFamily, CustomSettings<SystemSettings, PlatformConfigSection>.Config.Font.Size);
                    m_desktopBookmark.Font = defaultFont; // default value
                    font = defaultFont;
                }

                return font;
            }
            set
            {
                // Only the family and size of the chosen font are kept, because this Font
                // constructor takes just those two and yields a regular style.
                m_desktopBookmark.Font = new Font(value.FontFamily, value.Size); // custom value
            }
        }

        /// <summary>
        /// Цвет текста иконок рабочего стола
        /// </summary>
        [DisplayName("Цвет шрифта")]
        [Description("Цвет шрифта, используемый в названиях иконок")]
        [Category("Внешний вид")]
        [DefaultValue(typeof(Color), "Black")]
        [Browsable(true)]
        [TypeConverter(typeof(ColorConverter))]
        public virtual Color ForeLabel
        {
            get
            {
                    // Unlike Font there is no fallback here: whatever color the bookmark holds is
                    // returned, and the DefaultValue attribute does not supply it.
                    return m_desktopBookmark.FontColor;
            }
            set
            {
                m_desktopBookmark.FontColor = value; // custom value
            }
        }

        /// <summary>
        /// Ширина текста иконок рабочего стола
        /// </summary>
        [DisplayName("Ширина текста")]
        [Description("Ширина текста, используемая в названиях иконок")]
        [Category("Внешний вид")]
        [Browsable(true)]
        public virtual int WidthText
        {
            get
            {
                // Reading also clamps, so an out-of-range stored width is rewritten into the
                // bookmark before being returned.
                return CorectedWidthText();
            }
            set
            {
                // The raw value is stored first and then clamped in place by CorectedWidthText;
                // its return value is not needed here.
                m_desktopBookmark.LabelWidthText = value; // custom value
                CorectedWidthText();
            }
        }


        /// <summary>
        /// Высота текста иконок рабочего стола
        /// </summary>
        [DisplayName("Количество строк")]
        [Description("Количество строк, используемая в названиях иконок. Принимает значения от 2 до 3")]
        [Category("Внешний вид")]
        [Browsable(true)]
        public virtual int LabelLine
        {
            get
            {
                // Same read-time clamping as WidthText: a stored 5 is rewritten to 3 and returned.
                return CorectedLabelLine();
            }
            set
            {
                // Stored first, then clamped in place: setting 1 leaves 2 in the bookmark, and
                // setting 7 leaves 3.
                m_desktopBookmark.LabelLine = value; // custom value
                CorectedLabelLine();
            }
        }

        /// <summary>
        /// Размер иконок рабочего стола
        /// </summary>
        [DisplayName("Размер иконок")]
        [Description("Размер иконок")]
        [Category("Внешний вид")]
        [TypeConverter(typeof(EnumTypeConverter<DesktopItemSize>))]
        [Browsable(true)]
        public virtual DesktopItemSize ImageSize
        {
            get
            {
                // The stored SizeImage is cast to DesktopItemSize, converted to its name and
                // parsed back into the same enum type.
                string strValue = ((DesktopItemSize)m_desktopBookmark.SizeImage).ToString();
                return (DesktopItemSize)Enum.Parse(typeof(DesktopItemSize), strValue);
            }
            set
            {
                m_desktopBookmark.SizeImage = value; // custom value
            }
        }

        /// <summary>
        /// The inherited configuration members are re-declared with Browsable(false) and simply
        /// forward to the base class, so a grid that honors the attribute lists only the appearance
        /// settings above.
        /// </summary>
        [Browsable(false)]
        public bool LockItem
        {
            get { return base.LockItem; }
            set { base.LockItem = value; }
        }

        [Browsable(false)]
        public ConfigurationLockCollection LockElements
        {
            get { return base.LockElements; }
        }

        [Browsable(false)]
        public ConfigurationLockCollection LockAttributes
        {
            get { return base.LockAttributes; }
        }

        [Browsable(false)]
        public ConfigurationLockCollection LockAllElementsExcept
        {
            get { return base.LockAllElementsExcept; }
        }

        [Browsable(false)]
        public ConfigurationLockCollection LockAllAttributesExcept
        {
            get { return base.LockAllAttributesExcept; }
        }

        [Browsable(false)]
        public ElementInformation ElementInformation
        {
            get { return base.ElementInformation; }
        }

        [Browsable(false)]
        public System.Configuration.SectionInformation SectionInformation
        {
            get { return base.SectionInformation; }
        }
        #endregion DesktopProperty Свойства

        // Проверка текста
        private int CorectedLabelLine()
        {
            // Keeps the line count between 2 and 3 and writes the corrected value back to the
            // bookmark: 0 becomes 2, 4 becomes 3, and 2 or 3 stay as they are.
            if (m_desktopBookmark.LabelLine < 2) 
                m_desktopBookmark.LabelLine = 2;
            else if (m_desktopBookmark.LabelLine > 3) 
                m_desktopBookmark.LabelLine = 3;
            return m_desktopBookmark.LabelLine;
        }

        // Проверка ширины
        private int CorectedWidthText() 
        {
            // Clamps the label width between the widths of BookmarkConstants.SizeItemMin and
            // SizeItemMax and stores the result in the bookmark, so both the getter and the setter
            // leave a valid width behind.
            if (m_desktopBookmark.LabelWidthText < BookmarkConstants.SizeItemMin.Width) 
                m_desktopBookmark.LabelWidthText = BookmarkConstants.SizeItemMin.Width;
            else if (m_desktopBookmark.LabelWidthText > BookmarkConstants.SizeItemMax.Width) 
                m_desktopBookmark.LabelWidthText = BookmarkConstants.SizeItemMax.Width;
            return m_desktopBookmark.LabelWidthText;
        }
    }

    /// <summary>
    /// Widget settings are held in this object's own fields, and the dialog copies Period and
    /// ShowHeader out after editing.
    /// </summary>
    public class WidgetProperty : ConfigurationSection
    {
        private int m_period;
        private bool m_showHeader;

        public WidgetProperty(int period, bool showHeader)
        {
            m_period = period;
            m_showHeader = showHeader;
        }

        #region WidgetProperty Свойства
        /// <summary>
        /// Период автообновления
        /// </summary>
        [DisplayName("Период обновления")]
        [Description("Период обновления, задается в секундах")]
        [Category("Настройки")]
        [Browsable(true)]
        public virtual int Period
        {
            get
            {
                // Both accessors clamp at zero, so a negative value from the constructor or the
                // grid reads as 0: -5 gives 0, and 30 stays 30.
                return Math.Max(0, m_period);
            }
            set
            {
                m_period = Math.Max(0, value);
            }
        }

        /// <summary>
        /// Показать заголовок
        /// </summary>
        [DisplayName("Показать заголовок")]
        [Description("Показать заголовок")]
        [Category("Настройки")]
        [Browsable(true)]
        [TypeConverter(typeof(BooleanTypeConverter))]
        public virtual bool ShowHeader
        {
            get
            {
                return m_showHeader;
            }
            set
            {
                m_showHeader = value;
            }
        }

        /// <summary>
        /// As in DesktopProperty, the inherited configuration members are hidden from the grid and
        /// forward to the base class.
        /// </summary>
        [Browsable(false)]
        public bool LockItem
        {
            get { return base.LockItem; }
            set { base.LockItem = value; }
        }

        [Browsable(false)]
        public ConfigurationLockCollection LockElements
        {
            get { return base.LockElements; }
        }

        [Browsable(false)]
        public ConfigurationLockCollection LockAttributes
        {
            get { return base.LockAttributes; }
        }

        [Browsable(false)]
        public ConfigurationLockCollection LockAllElementsExcept
        {
            get { return base.LockAllElementsExcept; }
        }

        [Browsable(false)]
        public ConfigurationLockCollection LockAllAttributesExcept
        {
            get { return base.LockAllAttributesExcept; }
        }

        [Browsable(false)]
        public ElementInformation ElementInformation
        {
            get { return base.ElementInformation; }
        }

        [Browsable(false)]
        public System.Configuration.SectionInformation SectionInformation
        {
            get { return base.SectionInformation; }
        }
        #endregion /WidgetProperty Свойства
    }
}
