/*
 * Keeps a designer-editable description of one button (key, text, visibility, default flag,
 * position and width) and mirrors changes onto a MonoButton that it creates on first access.
 * Location, Width, Text and Visible cache their value in a field and push it to the button only
 * when it differs, so the fields hold the values last set through the wrapper. The designer sees
 * position and width through read-only Shadow properties, while the writable ones are hidden.
 * Disposing drops the button, and the next access to Button builds a fresh one from the cached
 * values.
 */
using System;
using System.ComponentModel;
using System.Drawing;

using Allabex.Core.MonoControls.Misc;

namespace Allabex.Core.MonoViews.Abstract.ButtonCollection
{
    /// <summary>
    /// Обертка кнопки для удобства проектирования, сопровождает определенный кнопку в интерфейсе и позволяет управлять его свойствами.
    /// </summary>
    [DesignTimeVisible(false)]
    [TypeConverter(typeof(ButtonConverter))]
    public class ButtonWrapper : Component
    {
        // кнопка
        private MonoButton m_button;
        // текст на кнопке
        private string m_text;

        // видима ли кнопка
        private bool m_visible;

        // местоположение кнопки
        private Point m_shadowLocation;
        // ширина кнопки
        private int m_shadowWidth;

        public ButtonWrapper()
        {
            // The field starts as false, so this assignment runs the setter. With no site yet,
            // DesignMode is false, so the MonoButton is already created here and VisibleChanged
            // fires with no subscribers.
            Visible = true;
        }

        public ButtonWrapper(string key) : this()
        {
            Key = key;
        }

        public ButtonWrapper(ButtonWrapper button) : this()
        {
            // Copies only the key, text, visibility and default flag; location and width keep
            // their zero defaults until set.
            Key = button.Key;
            Text = button.Text;
            Visible = button.Visible;
            Default = button.Default;
        }

        /// <summary>
        /// Возвращает или задает сопоставленный с кнопкой ключ.
        /// </summary>
        [Description("Ключ")]
        public string Key { get; set; }

        /// <summary>
        /// Возвращает или устанавливает признак, является ли кнопка кнопкой по умолчанию.
        /// </summary>
        [Description("Кнопка по умолчанию")]
        public bool Default { get; set; }

        /// <summary>
        /// Read-only mirror of Location, shown in the designer under that name while the writable
        /// property stays hidden.
        /// </summary>
        [DisplayName("Location")]
        [Description("Местоположение")]
        [ReadOnly(true)]
        public Point ShadowLocation { get { return m_shadowLocation; } }

        [Browsable(false)]
        public Point Location
        {
            get { return m_shadowLocation; }
            set
            {
                if (value != ShadowLocation)
                {
                    m_shadowLocation = value;
                    // Going through Button creates the MonoButton if it does not exist yet, so
                    // setting a position is enough to instantiate it.
                    Button.Location = value;
                }
            }
        }

        [DisplayName("Width")]
        [Description("Ширина")]
        [ReadOnly(true)]
        public int ShadowWidth { get { return m_shadowWidth; } }

        [Browsable(false)]
        public int Width
        {
            get { return m_shadowWidth; }
            set
            {
                if (value != ShadowWidth)
                {
                    m_shadowWidth = value;
                    Button.Width = value;
                }
            }
        }

        /// <summary>
        /// Возвращает или задает текст на кнопке.
        /// </summary>
        [Description("Текст")]
        public string Text
        {
            get { return m_text; }
            set
            {
                if (value != m_text)
                {
                    m_text = value;
                    Button.Text = value;
                }
            }
        }

        /// <summary>
        /// Возвращает или устанавливает признак, нужно ли отображать кнопку.
        /// </summary>
        [Description("Видимость кнопки")]
        [DefaultValue(true)]
        public bool Visible
        {
            get { return m_visible; }
            set
            {
                if (value != m_visible)
                {
                    m_visible = value;
                    // In design mode only the cached flag changes, so the button stays visible on
                    // the design surface; it is also created visible there.
                    if (!DesignMode)
                    {
                        Button.Visible = m_visible;
                    }
                    // Handlers receive null rather than EventArgs.Empty.
                    FireVisibleChanged(null);
                }
            }
        }

        internal MonoButton Button
        {
            get
            {
                MonoButton result = m_button;
                if (result == null)
                {
                    // Built lazily from the cached values with a fixed height of 23; the width
                    // comes from ShadowWidth, so it is 0 until Width is set.
                    this.m_button = result = new MonoButton()
                    {
                        Location = ShadowLocation,
                        Size = new System.Drawing.Size(ShadowWidth, 23),
                        Text = m_text,
                        Visible = m_visible || DesignMode,
                        ButtonStyle = Allabex.Core.MonoControls.MonoUIElementButtonStyle.Material
                    };
                }
                return result;
            }
        }

        #region VisibleChanged
        /// <summary>
        /// Возникает при изменении свойства <see cref="Visible"/>.
        /// </summary>
        [Browsable(false)]
        public event EventHandler<EventArgs> VisibleChanged;
        #endregion //VisibleChanged

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                DisposeButton();
            base.Dispose(disposing);
        }

        internal void DisposeButton()
        {
            if (m_button != null)
            {
                // Tag is cleared before disposing, and resetting the field to null lets a later
                // access to Button create a new instance.
                m_button.Tag = null;
                m_button.Dispose();
                m_button = null;
            }
        }

        private void FireVisibleChanged(EventArgs e)
        {
            var h = this.VisibleChanged;
            if (h != null)
            {
                h(this, (e));
            }
        }
    }
}
