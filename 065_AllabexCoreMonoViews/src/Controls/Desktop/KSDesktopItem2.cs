/*
 * A desktop icon control that shows a node's name as its caption, sizes itself from the configured
 * font and application styling, and lets the user edit the caption in place. Initialize passes the
 * node to the base class, caps the font, rebuilds the tooltip container and wires the mouse
 * handlers. The first caption click adds a hidden auto-sizing label; that label's first size
 * change removes it and lays the item out again. After that, a single left click on a label opens
 * a multiline editor. The edited text is written back through LabelText on Enter or on focus loss,
 * while Esc and Default drop it. IsShowAllTitle and IsEditTitle track these stages, and Default
 * clears both.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Allabex.Core.Configuration;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainObjects.Desktop;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.MonoGtkEditors;

namespace Allabex.Core.MonoViews.Controls.Desktop
{
    /// <summary>
    /// Иконка на десктопе с изображением, меткой и картинкой
    /// </summary>
    [Serializable]
    public class KSDesktopItem2 : KSDesktopItemBase
    {
        /// <summary>
        /// Сообщения при наведении курсора
        /// </summary>
        private MonoToolTip m_toolTip;
        /// <summary>
        /// Setting the caption also renames the node held in Content and updates the tooltip, which
        /// is skipped while Initialize has not yet created it.
        /// </summary>
        public string LabelText
        {
            get { return Text; }
            set
            {
                Text = value;
                Content.Name = value;

                if (m_toolTip != null)
                    m_toolTip.SetToolTip(this, value);
            }
        }
        /// <summary>
        /// The caption size is the whole control's size; setting it raises MinimumSize together
        /// with Size.
        /// </summary>
        public Size LabelSize
        {
            get
            {
                return Size;
            }
            set
            {
                MinimumSize = value;
                Size = value;
            }
        }
        public Point LabelLocation
        {
            get { return Location; }
            set { Location = value; }
        }
        public Font LabelFont
        {
            get { return Font; }
            set { Font = value; }
        }
        public Color LabelColor
        {
            get { return ForeColor; }
            set { ForeColor = value; }
        }
        /// <summary>
        /// The getter reports the whole control size, while the setter changes only MinimumSize.
        /// </summary>
        public Size ImageSize
        {
            get { return Size; }
            set
            {
                MinimumSize = value;
            }
        }
        public bool ShowBorder
        {
            set
            {
                if (value)
                {
                }
            }
        }

        private string groupName;
        public string GroupName
        {
            get { return groupName; }
            set { groupName = value; }
        }

        /// <summary>
        /// True after a caption click has added the temporary label, so the next single left click
        /// on a label may open the editor.
        /// </summary>
        private bool isShowAllTitle;
        public bool IsShowAllTitle
        {
            get { return isShowAllTitle; }
            set { isShowAllTitle = value; }
        }

        /// <summary>
        /// True while the caption editor is open; ShowTextBox sets it and Default clears it.
        /// </summary>
        private bool isEditTitle;
        public bool IsEditTitle
        {
            get { return isEditTitle; }
            set { isEditTitle = value; }
        }
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The base constructor has already created the inner control; 100x100 is a provisional
        /// size that Initialize replaces once the font is known.
        /// </summary>
        public KSDesktopItem2(DesktopNode node)
        {
            Size = new System.Drawing.Size(100, 100);
            InitializeComponent();
            Initialize(node);
        }
        /// <summary>
        /// Инициализация элемента рабочего стола
        /// </summary>
        /// <param name="node">Узел рабочего стола</param>
        public override void Initialize(DesktopNode node)
        {
            base.Initialize(node);
            // Uses the platform font from configuration, capped at 16: a configured 20-point font
            // becomes 16 points in the same family.
            Font = Allabex.Core.Configuration.CustomSettings<SystemSettings, PlatformConfigSection>.Config.Font;
            if (Font.Size>16) Font = new Font(Font.FontFamily, 16);
            if (components != null)
                components.Dispose();
            components = new System.ComponentModel.Container();
            m_toolTip = new MonoToolTip(components);
            LabelText = node.Name;
            // Each handler is removed before it is added, so repeated Initialize calls leave one
            // subscription. MouseDoubleClick here is the base class's own event, raised from the
            // inner control's double click.
            MouseDown -= ItemMouseDown;
            MouseDown += ItemMouseDown;
            MouseMove -= ItemMouseMove;
            MouseMove += ItemMouseMove;
            MouseDoubleClick -= upbImage_MouseDoubleClick;
            MouseDoubleClick += upbImage_MouseDoubleClick;

            // Height is two caption lines plus a styling-dependent allowance: a font with Height
            // 15 and Size 9 under Windows styling gives 30 + 44 = 74, so the item becomes 100x74.
            Size=new System.Drawing.Size(100, (int)Math.Round(Font.Height * 2.0) + Correction());

            // The size goes into a shared DesktopUtils value, so the most recently initialized
            // item decides it.
            DesktopUtils.SizeItem = this.Size;
            Default();
        }

        /// <summary>
        /// Returns the extra height below the two caption lines, chosen by styling and by whether
        /// the font is under 8.5 points: Universal at 8.25 gives 41, Windows or Linux at 9 gives
        /// 44, and any other styling gives 43.
        /// </summary>
        private int Correction()
        {
            
            switch (Allabex.Core.Configuration.CustomSettings<SystemSettings, PlatformConfigSection>.Config.AppStyling)
            {
                case StylingFormat.Universal:
                    {
                        return (Font.Size < 8.5) ? 41 : 42;
                    }
                case StylingFormat.Windows:
                    {
                        return (Font.Size < 8.5) ? 43 : 44;
                    }
                case StylingFormat.Linux:
                    {
                        return (Font.Size < 8.5) ? 43 : 44;
                    }
            }
            return 43;
        }

        /// <summary>
        /// Установка значка доступа в элемент рабочего стола
        /// </summary>
        /// <param name="use"></param>
        /// <param name="useColor"></param>
        public override void ItemIsUse(bool use, bool useColor)
        {
            // Only the unavailable case touches the caption colour, turning it gray when useColor
            // is set; the base then adjusts the image key suffix.
            if (!use)
            {
                if (useColor)
                    ForeColor = Color.Gray;
            }
            base.ItemIsUse(use, useColor);
        }
        /// <summary>
        /// Places the control one pixel right of and one pixel below Position.
        /// </summary>
        public void Add(UserDesktop2 userDesktop, Image image)
        {
            Location = new System.Drawing.Point(Position.X + 1, Position.Y + 1);
        }
        /// <summary>
        /// Выделяет и показывает все выделения если необходимо
        /// </summary>
        /// <param name="select"></param>
        public override void SelectOneItem(bool select)
        {
            // Base deselection already dispatches to this class's Default, so deselecting runs the
            // same reset again here.
            base.SelectOneItem(select);
            if (!select)
            {
                Default();
            }
        }
        public override void Default()
        {
            base.Default();
            // Called with the control itself, SetLocationPanel grows it by 3 pixels each way and
            // then sets the saved size back, so the net size is unchanged but size handling runs.
            SetLocationPanel(this, 1);
            IsEditTitle = false;
            IsShowAllTitle = false;
            // Any open caption editor is removed and released without copying its text.
            for (int i = Controls.Count - 1; i >= 0; i--)
            {
                MonoTextEditor editor = Controls[i] as MonoTextEditor;
                if (editor != null)
                {
                    // Leave is detached first, so removing a focused editor cannot reach
                    // RemoveEditTextBox and commit its text.
                    editor.Leave -= textEditor_Leave;
                    this.Controls.RemoveAt(i);
                    // Also disposes the font that ShowTextBox created for the editor.
                    DisposeEditor(editor);
                }
            }
        }
        /// <summary>
        /// Y is shifted by the control's Height for events from a MonoLabel. For example, a click
        /// at Y=5 on a 74-pixel item is reported at 79. TextBox marks events whose sender is named
        /// "ultraLabel1".
        /// </summary>
        public override DesktopMouseEventArgs GetEventArgs(object sender, MonoMouseEventArgs e)
        {
            int Y = e.Y;
            if (sender is MonoLabel)
            {
                Y += Height;
            }
            DesktopMouseEventArgs e_arg = new DesktopMouseEventArgs(e.Button, e.Clicks, e.X, Y, e.Delta);
            e_arg.Source = this;
            e_arg.TextBox = (((MonoControl)sender).Name == "ultraLabel1");
            return e_arg;
        }
        public override void Cut()
        {
            base.Cut();
        }
        /// <summary>
        /// Обработка щелчков мыши по заголовку элемента рабочего стола
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void ItemMouseClick(object sender, MonoMouseEventArgs e)
        {
            // On the first click a hidden label is added instead; a later single left click on a
            // MonoLabel opens the editor.
            if (IsShowAllTitle)
            {
                if (sender is MonoLabel && (e.Button == System.Windows.Forms.MouseButtons.Left) && e.Clicks == 1)
                {
                    // A blocked node returns before both the editor and the base click handling.
                    if (Content.Blocked)
                        return;

                    ShowTextBox();
                }
            }
            else
            {
                // A maximum height of 0 with AutoSize lets the text wrap to any height within the
                // item width, and the item's caption height is the minimum. Its first size change
                // fires ultraLabel_SizeChanged.
                var label = new MonoLabel
                {
                    Appearance =
                    {
                        TextHAlign = MonoHAlign.Center
                    },
                    Location = new System.Drawing.Point(Location.X, Location.Y + LabelLocation.Y),
                    AutoSize = true,
                    Text = Content.Name,
                    MaximumSize = new System.Drawing.Size(Width, 0),
                    MinimumSize = new System.Drawing.Size(Width, LabelSize.Height),
                    BackColor = KSDesktopItemBase.ColorSelect,
                    Font = LabelFont,
                    Visible = false
                };
                label.SizeChanged += ultraLabel_SizeChanged;
                Controls.Add(label);
                IsShowAllTitle = true;
            }
            // The base resets the press state on a left click and raises the control's click with
            // converted arguments.
            base.ItemMouseClick(sender, e);
        }

        private void ultraLabel2_MouseDoubleClick(object sender, MonoMouseEventArgs e)
        {
            OnMouseDoubleClick(e);
        }
        private void ultraLabel1_MouseDoubleClick(object sender, MonoMouseEventArgs e)
        {
            OnMouseDoubleClick(e);
        }
        /// <summary>
        /// Forwards the base class's double-click event, wired in Initialize, to the control's own
        /// OnMouseDoubleClick.
        /// </summary>
        private void upbImage_MouseDoubleClick(object sender, MonoMouseEventArgs e)
        {
            OnMouseDoubleClick(e);
        }
        /// <summary>
        /// Показ поля редактирования заголовка
        /// </summary>
        internal void ShowTextBox()
        {
            // The editor sits 12 pixels below the image, spans the width less 2 pixels, and uses a
            // font 0.8 points smaller than the item's, so a 9-point caption is edited at 8.2
            // points. That new font belongs to the editor and is released by DisposeEditor.
            var textEditor = new MonoTextEditor
            {
                Text = Text,
                Appearance =
                {
                    TextHAlign = MonoHAlign.Center,
                    TextVAlign = MonoVAlign.Top
                },
                Location = new System.Drawing.Point(1, Image.Size.Height + 12),
                Multiline = true,
                Size = new System.Drawing.Size(Size.Width - 2, Size.Height - 2),
                Font = new System.Drawing.Font(LabelFont.FontFamily, Font.Size - 0.8f)
            };

            textEditor.KeyPress -= textEditor_KeyPress;
            textEditor.KeyPress += textEditor_KeyPress;
            textEditor.Leave -= textEditor_Leave;
            textEditor.Leave += textEditor_Leave;
            
            this.Controls.Add(textEditor);
            // Index 0 brings the editor to the front of the other children, so it covers the
            // caption.
            this.Controls.SetChildIndex(textEditor, 0);
            textEditor.Focus();
            textEditor.SelectAll();
            // The editing stage replaces the label stage, so a later click starts again from
            // adding the label.
            IsEditTitle = true;
            IsShowAllTitle = false;
        }

        private void textEditor_Leave(object sender, EventArgs e)
        {
            RemoveEditTextBox(sender);
        }

        private void textEditor_KeyPress(object sender, MonoKeyPressEventArgs e)
        {
            if (e.KeyChar == 13) // Enter
            {
                ((MonoTextEditor)sender).Leave -= textEditor_Leave;
                RemoveEditTextBox(sender);
            }
            else if (e.KeyChar == 27) // Esc
            {
                // Default removes the editor with its Leave handler detached, so the typed text is
                // dropped.
                Default();
            }
        }

        /// <summary>
        /// Commits the editor text as the caption, which also renames the node and tooltip. It then
        /// removes the editor from its parent, disposes it with its font and resets the item. A
        /// sender that is not an editor only triggers Default.
        /// </summary>
        public void RemoveEditTextBox(object sender)
        {
            MonoTextEditor te = sender as MonoTextEditor;
            if (te != null)
            {
                this.LabelText = te.Text;
                if (te.Parent != null)
                    te.Parent.Controls.Remove(te);
                DisposeEditor(te);
            }
            Default();
        }

        /// <summary>
        /// The font is read before the editor is disposed so that it can still be released
        /// afterwards.
        /// </summary>
        private void DisposeEditor(MonoTextEditor te)
        {
            Font font = te.Font;
            te.Dispose();
            if (font != null)
                font.Dispose();
        }
        /// <summary>
        /// Обработчик изменения размеров заголовка
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ultraLabel_SizeChanged(object sender, EventArgs e)
        {
            // Removes the temporary label on its first size change: the handler unsubscribes
            // itself, takes the label out of its parent, disposes it and reruns SetLocationPanel.
            // IsShowAllTitle stays true, so the next single left click on a label may open the
            // editor.
            MonoLabel ultraLabel = (MonoLabel)sender;
            ultraLabel.SizeChanged -= ultraLabel_SizeChanged;
            ultraLabel.Parent.Controls.Remove(ultraLabel);
            ultraLabel.Dispose();
            SetLocationPanel(this, 1);
        }
        #region Component Designer generated code
        /// <summary>
        /// When disposing, the container is released together with the tooltip it holds, before the
        /// base disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing )
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
        }
    }
}
