#region Using
using Allabex.Core.MonoViews.Controls;
using Allabex.Meta.Views.Controls;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.Views.Objects;
using Allabex.Core.Views.SystemColors;
using Allabex.Core.Configuration;
using Allabex.Core.Views.Controls;
using Allabex.Meta.MonoViews;
using System.ComponentModel;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.MonoControls;
#endregion

namespace Allabex.Meta.MonoViews.KSControls
{
    /// <summary>
    /// Панель контролов.
    /// </summary>
    public class KSControlPanel2 : KSPanel, IKSControl, IProfileControl
    {
        #region Member variables
        private string m_profileKey;
		private ControlSchema2 m_schema;
        private DocumentEditOutcomeInfo m_outcomeInfo;
        private KSControlsCollection m_ksControls;
        private IKSControl m_labelControl;
        private string m_bindingPropertyName;
        private bool m_allowEmpty;
        private bool m_isReadOnly;
        private bool m_isClassicStyle;
        private bool m_altVisible;
        private bool m_dictionaryEnabled;
        #endregion

        #region Properties
        /// <summary>
        /// Признак использования профиля (для панели всегда false).
        /// </summary>
        public bool ProfileEnabled
        {
            get
            {
                // The panel never uses a profile; the setter ignores any value so callers can
                // assign it uniformly across controls.
                return false;
            }
            set
            {
            }
        }

        /// <summary>
        /// Ключ профиля (полный путь до панели).
        /// </summary>
        [Browsable(false)]
        public string ProfileKey
        {
            get
            {
                // Holds whatever full path was assigned; the panel itself never reads it because
                // all profile methods are empty.
                return m_profileKey;
            }
            set
            {
                m_profileKey = value;
            }
        }

		/// <summary>
        /// Схема панели.
        /// </summary>
        [Browsable(false)]
        public ControlSchema2 Schema
        {
			get
            {
                // May be null; ObjectCode checks for that rather than assuming a schema was set.
                return m_schema;
            }
            set
            {
                m_schema = value;
            }
        }

        /// <summary>
        /// Информация о результатах операции, производимой со схемой.
        /// </summary>
        [Browsable(false)]
        public DocumentEditOutcomeInfo OutcomeInfo
        {
            get
            {
                return m_outcomeInfo;
            }
            set
            {
                m_outcomeInfo = value;
            }
        }

        /// <summary>
        /// Коллекция контролов.
        /// </summary>
        [Browsable(false)]
        public KSControlsCollection KSControls
        {
            get
            {
                // The panel does not create this collection; it is null until something assigns
                // it.
                return m_ksControls;
            }
            set
            {
                m_ksControls = value;
            }
        }

        /// <summary>
        /// Контрол, отвечающий за header.
        /// </summary>
        [Browsable(false)]
        public IKSControl LabelControl
        {
            get
            {
                return m_labelControl;
            }
            set
            {
                m_labelControl = value;
            }
        }

        /// <summary>
        /// Разрешена привязка к данным (для панели всегда false).
        /// </summary>
        public bool IsBindable
        {
            get
            {
                // The panel is a container and never binds to data itself, so the setter discards
                // the value.
                return false;
            }
            set
            {
            }
        }

        /// <summary>
        /// Привязываемое свойство.
        /// </summary>
        [Browsable(false)]
        public string BindingPropertyName
        {
            get
            {
                // Stored only so the property can round-trip; nothing in the panel binds through
                // it.
                return m_bindingPropertyName;
            }
            set
            {
                m_bindingPropertyName = value;
            }
        }

        /// <summary>
        /// Если true - при проверке контрола наличие значения не обязательно.
        /// </summary>
        [Browsable(false)]
        public bool AllowEmpty
        {
            get
            {
                // Kept for the common control contract; the panel reports itself as never empty,
                // so this flag does not affect its own check.
                return m_allowEmpty;
            }
            set
            {
                m_allowEmpty = value;
            }
        }

        /// <summary>
        /// Если true, значение контрола пустое (для панели всегда false).
        /// </summary>
        [Browsable(false)]
        public bool IsEmpty
        {
            get
            {
                // A container has no value of its own, so it never counts as an empty required
                // field.
                return false;
            }
        }

        /// <summary>
        /// Режим только для чтения.
        /// </summary>
        [Browsable(false)]
        public bool ReadOnly
        {
            get
            {
                return m_isReadOnly;
            }
            set
            {
                m_isReadOnly = value;
            }
        }

        /// <summary>
        /// Код объекта.
        /// </summary>
        [Browsable(false)]
        public string ObjectCode
        {
			get
            {
                // Returns null instead of throwing when no schema has been assigned yet.
                return Schema == null ? null : Schema.ObjectCode;
            }
        }

		/// <summary>
        /// Классический вид.
        /// </summary>
        public bool IsClassicStyle
        {
            get
            {
                return m_isClassicStyle;
            }
            set
            {
                m_isClassicStyle = value;
            }
        }

        public bool AltVisible
        {
            get
            {
                return m_altVisible;
            }
            set
            {
                m_altVisible = value;
            }
        }

		/// <summary>
        /// Разрешен вызов справочника.
        /// </summary>
        public bool DictionaryEnabled
        {
            get
            {
                return m_dictionaryEnabled;
            }
            set
            {
                m_dictionaryEnabled = value;
            }
        }
        #endregion

        #region Public
        /// <summary>
        /// Загрузка профиля.
        /// </summary>
        public void LoadProfile()
        {
        }

        /// <summary>
        /// Сохранение профиля.
        /// </summary>
        public void SaveProfile()
        {
        }

        /// <summary>
        /// Очистка профиля.
        /// </summary>
        public void ClearProfile()
        {
        }

		/// <summary>
        /// Инициализация.
        /// </summary>
        public void Initialize()
        {
        }

        /// <summary>
        /// Дополнительная настройка: включение автопрокрутки.
        /// </summary>
        public void AdditionalTune()
        {
        	// Child controls laid out from the schema can exceed the visible area, so scrolling is
        	// turned on after setup.
        	AutoScroll = true;
        }

        /// <summary>
        /// Привязка контролов.
        /// </summary>
		public void BindData()
        {
        }
        #endregion
    }
}
