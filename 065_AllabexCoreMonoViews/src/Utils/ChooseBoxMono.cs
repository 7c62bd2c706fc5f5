/*
 * Shows a modal choice dialog with an optional system icon, a message and a row of caller-named
 * buttons, and returns which button was pressed as a 1-based index. The Show overloads turn their
 * input into one semicolon-separated button list, and CreateForm builds the form. CreateForm also
 * lays out the message lines and right-aligns the buttons, encoding each button's index in its
 * TabIndex. The static m_result carries the answer: CreateButton resets it to -1, a button click
 * stores that button's index, and the caller reads it after the dialog closes. ShowError and
 * ShowMDIError route exceptions either to this dialog or to ExceptionMsgBox, with diagnostics from
 * GetExceptionMsgBoxParams.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Allabex.Core.Configuration;
using Allabex.Core.DomainControllers;
using Allabex.Core.Exceptions;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoViews.Forms;
using Allabex.Core.Reflection;
using Allabex.Core.ResourceProvider;
using Allabex.Core.Utils;
using Allabex.Core.Views.Abstract.HostContainer;
using Allabex.Webservice.Lib;
using Allabex.Core.DomainObjects;

namespace Allabex.Core.MonoViews.Utils
{
    public class ChooseBoxMono : IChooseBox
    {
        /// <summary>
        /// Static, so one value is shared by every instance and every dialog. It holds -1 until a
        /// button is clicked, and that -1 means closed without a choice.
        /// </summary>
        private static int m_result;

        public ChooseBoxMono()
        {
        }

        public int Show(string text, string caption, ChooseIcons icon, String defaultButton, params string[] arrayButtons)
        {
            var buttons = new StringBuilder();

            // A single argument that already contains ';' is taken as a ready button list and used
            // without resource lookup. Otherwise each name is looked up and joined, so "Yes","No"
            // becomes "<Yes text>;<No text>" after the trailing ';' is trimmed.
            if (arrayButtons.Length == 1 && arrayButtons[0].Split(';').Length > 1)
            {
                buttons.Append(arrayButtons[0]);
            }
            else
            {
                foreach (var TempButton in arrayButtons)
                    buttons.Append(ResourceProvider.ResourceProvider.LoadString(TempButton) + ";");
            }

            // The box is shown by the overload below, which re-runs it through the active form's
            // Invoke; no default button is selected.
            return Show(ResourceProvider.ResourceProvider.LoadString(text), ResourceProvider.ResourceProvider.LoadString(caption), icon, buttons.ToString().TrimEnd(new[] { ';' }), 0);
        }

        public int Show(string text, string caption, ChooseIcons icon, String buttons, int defaultButton)
        {
            var activeForm = CommonUI.ActiveForm;

            if (activeForm != null)
            {
                // This overload's invoked path goes through ShowInvoke, which shows the dialog
                // and selects the default button.
                return (int)activeForm.Invoke(new FuncIIIII<string, string, ChooseIcons, string, int, int>(ShowInvoke), new object[] { text, caption, icon, buttons, defaultButton });
            }

            // Without an active form the dialog is built and shown on the current thread, and
            // ShowDialog receives the null activeForm as its owner.
            using (var frm = CreateForm(text, caption, icon, buttons))
            {
                if (defaultButton != 0)
                {
                    try
                    {
                        // This is the same search as SelectDefaultButton: it walks the children at
                        // Controls[1].Controls[0] and selects the one whose decoded index matches.
                        // The empty catch leaves no button selected if that control path throws.
                        foreach (MonoControl tempButton in frm.Controls[1].Controls[0].Controls)
                        {
                            if (SelectedButton(tempButton) == defaultButton)
                            {
                                tempButton.Select();
                                break;
                            }
                        }
                    }
                    catch { }
                }
                frm.ShowDialog(activeForm);
            }
            // The result is read only after ShowDialog returns, when the click handler has already
            // stored the index.
            return m_result;
        }

        public int ShowInvoke(string text, string caption, ChooseIcons icon, String buttons, int defaultButton)
        {
            using (var frm = CreateForm(text, caption, icon, buttons))
            {
                SelectDefaultButton(frm, defaultButton);
                frm.ShowDialog();
            }
            return m_result;
        }

        /// <summary>
        /// A defaultButton of 0 means no button is preselected. Indexes are 1-based, in the order
        /// the buttons were given.
        /// </summary>
        private static void SelectDefaultButton(ChooseForm frm, int defaultButton)
        {
            if (defaultButton == 0) return;
            try
            {
                foreach (MonoControl tempButton in frm.Controls[1].Controls[0].Controls)
                {
                    if (SelectedButton(tempButton) == defaultButton)
                    {
                        tempButton.Select();
                        break;
                    }
                }
            }
            catch { }
        }

        private static ChooseForm CreateForm(string text, string caption, ChooseIcons icon, string buttons)
        {
            // An empty or null caption falls back to the configured user application name.
            var form = new ChooseForm()
            {
                Text = !string.IsNullOrEmpty(caption) ? caption : CustomSettings<SystemSettings, PlatformConfigSection>.Config.UserApplicationName,
                Message = text,
                Buttons = buttons
            };

            // SetText runs before the sizing below because it may widen Panelmess to fit the
            // longest plain line.
            SetImage(form.Img, icon);
            SetText(form.Panelmess, text);

            // An empty buttons string still splits into one empty entry, so the form always gets
            // at least one button.
            IEnumerable<string> ButtonsList = buttons.Split(';').ToList();

            // The message panel stands right of the icon, so the form is as wide as the panel ends.
            form.Size = new Size(form.Panelmess.Left + form.Panelmess.Width, form.Size.Height);
            form.Panelbutton.Width = form.Size.Width;
            form.panel3.Width = form.Size.Width;
            int count = ButtonsList.Count();
            int right = 5;
            // Buttons are placed from the right edge leftward, so iterating in reverse keeps the
            // given order left to right. Each button sits `right` pixels from the edge, vertically
            // centred in Panelbutton.
            foreach (var button in ButtonsList.Reverse())
            {
                var btn = CreateButton(button);
                btn.Location = new Point(form.Panelbutton.Width - btn.Width - right, (form.Panelbutton.Height - btn.Height) / 2);
                // TabIndex encodes the 1-based position plus 100, and SelectedButton reverses
                // this. For "A;B;C", C gets 103, B gets 102 and A gets 101, so the indexes are 3,
                // 2 and 1.
                btn.TabIndex = (count--) + 100;
                // The next button goes left of this one, leaving a 5-pixel gap.
                right += btn.Width + 5;
                form.Panelbutton.Controls.Add(btn);
            }
            
            // The form cannot be resized narrower than the button row.
            form.MinimumSize = new Size(form.Panelbutton.Width, 0);

            return form;
        }

        /// <summary>
        /// Button names are joined as given, with no resource lookup, and a single pre-joined
        /// string is passed through unchanged. Text and caption are also not looked up.
        /// </summary>
        public int Show(string text, string caption, ChooseIcons icon, int defaultButton, params string[] buttons)
        {
            return Show(text, caption, icon,
                        buttons.Length == 1 && buttons[0].Split(';').Length > 1 ? buttons[0] : string.Join(";", buttons),
                        defaultButton);
        }

        private static void SetText(MonoPanel panelmess, string text)
        {
            if (text == null)
                text = string.Empty;
            int top = 0;
            
            // With more than one line, the first label starts 10 pixels above centre so the block
            // spreads around the middle.
            if (text.Split(new[] { Environment.NewLine }, StringSplitOptions.None).Length > 1)
                top = -10;

            foreach (string tempText in text.Split(new[] { Environment.NewLine }, StringSplitOptions.None))
            {
                MonoControl newLabel;
                // \G anchors each match where the previous one ended. Group 1 is the text before
                // an anchor, group 3 is the href value between quote characters, and group 4 is
                // the link text.
                var regex = new Regex(@"\G(.*?)<a (.*?)href\s*=\s*[""|'](.*?)[""|']>(.*?)</a>", RegexOptions.Singleline | RegexOptions.IgnoreCase);

                if (String.IsNullOrEmpty(tempText) || !regex.IsMatch(tempText))
                {
                    newLabel = new MonoLabel()
                    {
                        BackColor = Color.Transparent,
                        Margin = new MonoPadding(0, 0, 10, 0),
                        AutoSize = true,
                        Text = tempText
                    };

                    var flblText = (MonoLabel)newLabel;
                    var size = FontUtils.GetTextSize(flblText.Text, flblText.Font);
                    if (size.Width > flblText.Width) flblText.Width = size.Width;
                    // Each plain line is centred vertically plus the running offset. With panel
                    // height 50, label height 13 and three lines, the y values are 8, 25 and 42,
                    // since top grows by height + 4.
                    newLabel.Location = new Point(0, (panelmess.Height - newLabel.Height) / 2 + top);
                    top += newLabel.Height + 4;
                    // The panel widens to the measured text width, and CreateForm then sizes the
                    // whole form from it.
                    if (newLabel.Location.X + size.Width > panelmess.Width)
                    {
                        panelmess.Width = newLabel.Location.X + size.Width;
                    }
                }
                else //Если препарированный текст
                {
                    newLabel = new MonoLinkLabel()
                    {
                        BackColor = Color.White,
                        Margin = new MonoPadding(0, 0, 10, 0),
                        AutoSize = true,
                    };
                    var linkLabel = (MonoLinkLabel)newLabel;
                    linkLabel.LinkClicked += lbl_LinkClicked;

                    string lastInsertedLink = string.Empty;
                    // Each match appends its leading text and link text, then registers a link
                    // over just the link text, carrying the href as link data. For "See <a
                    // href='x'>docs</a> now" this gives the text "See docs" with a link at start
                    // 4, length 4.
                    for (var match = regex.Match(tempText); match.Success; match = match.NextMatch())
                    {
                        newLabel.Text += match.Groups[1].Value + match.Groups[4].Value;
                        linkLabel.Links.Add(newLabel.Text.Length - match.Groups[4].Value.Length, match.Groups[4].Value.Length, match.Groups[3].Value);
                        lastInsertedLink = match.Groups[4].Value;
                    }
                    // Text after the last anchor is not matched by the loop. It is found by
                    // searching the original line for the last link text followed by "</a>" and
                    // appending what follows, which turns "See docs" into "See docs now".
                    lastInsertedLink += "</a>";
                    var index = tempText.LastIndexOf(lastInsertedLink, StringComparison.OrdinalIgnoreCase) + lastInsertedLink.Length;

                    if (index >= 0 && index < tempText.Length)
                    {
                        newLabel.Text = newLabel.Text + tempText.Substring(index);
                    }
                }

                // Link labels get no explicit location here and do not widen the panel; only plain
                // lines do.
                panelmess.Controls.Add(newLabel);
            }
        }

        private static void lbl_LinkClicked(object sender, MonoLinkLabelLinkClickedEventArgs e)
        {
        }

        /// <summary>
        /// Decodes the 1-based position that CreateForm stored in TabIndex.
        /// </summary>
        private static int SelectedButton(MonoControl button)
        {
            return button.TabIndex - 100;
        }

        private static MonoButton CreateButton(string text)
        {
            // Reset for every button built, so a dialog closed without any click reports -1.
            m_result = -1;

            var btnCustom = new MonoButton()
            {
                AutoSize = true,
                Margin = new MonoPadding(3, 10, 3, 10),
                Name = text,
                Text = text,
                DialogResult = MonoDialogResult.Cancel
            };
            int dpi;
            int minBtnWidht;
            using (var graphics = btnCustom.CreateGraphics())
            {
                // At 120 DPI or more on both axes, buttons are at least 100 wide and 27 high;
                // otherwise they are at least 75 wide and 23 high. Here dpi holds the minimum
                // width and minBtnWidht the height.
                dpi = (graphics.DpiX >= 120 && graphics.DpiY >= 120) ? 100 : 75;
                minBtnWidht = (graphics.DpiX >= 120 && graphics.DpiY >= 120) ? 27 : 23;
            }

            btnCustom.MinimumSize = new Size(0, minBtnWidht);
            // A button narrower than the minimum is fixed at that size; for example, a short label
            // at 96 DPI becomes 75 by 23. A wider button keeps its preferred width.
            if (btnCustom.PreferredSize.Width < dpi)
            {
                btnCustom.AutoSize = false;
                btnCustom.Size = new Size(dpi, minBtnWidht);
            }
            else
            {
                btnCustom.Width = btnCustom.PreferredSize.Width;
            }

            btnCustom.Click += ub_Click;
            return btnCustom;
        }

        private static void ub_Click(object sender, EventArgs e)
        {
            m_result = SelectedButton((MonoControl)sender);
        }

        private static void SetImage(MonoPictureBox pb, ChooseIcons icon)
        {
            Icon small;
            switch (icon)
            {
                case ChooseIcons.Error:
                    small = SystemIcons.Error;
                    break;
                case ChooseIcons.Question:
                    small = SystemIcons.Question;
                    break;
                case ChooseIcons.Warning:
                    small = SystemIcons.Warning;
                    break;
                case ChooseIcons.Information:
                    small = SystemIcons.Information;
                    break;
                case ChooseIcons.Application:
                    small = SystemIcons.Application;
                    break;
                case ChooseIcons.WinLogo:
                    small = SystemIcons.WinLogo;
                    break;
                default:
                    small = null;
                    break;
            }
            if (small != null)
                pb.Image = small.ToBitmap();
            else
            {
                // With no matching icon, the picture box's grandparent container is hidden
                // instead.
                pb.Parent.Parent.Visible = false;
            }
        }

        public ChooseBoxDialogResult Show(string text, string caption, ChooseBoxButtons buttons, ChooseIcons icon, ChooseBoxDefaultButton defaultButton)
        {
            string[] labels;
            switch (buttons)
            {
                    case ChooseBoxButtons.AbortRetryIgnore:
                    // Each preset maps to fixed Russian labels, and their order decides the
                    // 1-based result decoded below.
                    labels = new[] { "Прервать", "Повторить", "Пропустить" };
                    break;
                    case ChooseBoxButtons.OKCancel:
                    labels = new[] { "ОК", "Отмена" };
                    break;
                    case ChooseBoxButtons.RetryCancel:
                    labels = new[] { "Повторить", "Отмена" };
                    break;
                    case ChooseBoxButtons.YesNo:
                    labels = new[] { "Да", "Нет" };
                    break;
                    case ChooseBoxButtons.YesNoCancel:
                    labels = new[] { "Да", "Нет", "Отмена" };
                    break;
                    default:
                    labels = new[] { "ОК" };
                    break;
            }

            int defaultIndex;
            switch (defaultButton)
            {
                case ChooseBoxDefaultButton.Button2:
                    // Button1 and any other value map to index 1.
                    defaultIndex = 2;
                    break;
                case ChooseBoxDefaultButton.Button3:
                    defaultIndex = 3;
                    break;
                default:
                    defaultIndex = 1;
                    break;
            }

            int result = Show(text, caption, icon, defaultIndex, labels);

            // Zero or -1, meaning the dialog closed without a button click, is reported as Cancel
            // whatever the preset.
            if (result <= 0) return ChooseBoxDialogResult.Cancel;
            switch (buttons)
            {
                    case ChooseBoxButtons.AbortRetryIgnore:
                    // With three buttons, index 3 and any higher value map to the third choice.
                    // For example, pressing the second button of YesNoCancel returns 2, which
                    // becomes No.
                    switch (result)
                    {
                        case 1:
                            return ChooseBoxDialogResult.Abort;
                        case 2:
                            return ChooseBoxDialogResult.Retry;
                        default:
                            return ChooseBoxDialogResult.Ignore;
                    }
                    case ChooseBoxButtons.OKCancel:
                    return result == 1 ? ChooseBoxDialogResult.OK : ChooseBoxDialogResult.Cancel;
                    case ChooseBoxButtons.RetryCancel:
                    return result == 1 ? ChooseBoxDialogResult.Retry : ChooseBoxDialogResult.Cancel;
                    case ChooseBoxButtons.YesNo:
                    return result == 1 ? ChooseBoxDialogResult.Yes : ChooseBoxDialogResult.No;
                    case ChooseBoxButtons.YesNoCancel:
                    switch (result)
                    {
                        case 1:
                            return ChooseBoxDialogResult.Yes;
                        case 2:
                            return ChooseBoxDialogResult.No;
                        default:
                            return ChooseBoxDialogResult.Cancel;
                    }
                    default:
                    // The single-button preset and any unlisted value report OK for any positive
                    // index.
                    return ChooseBoxDialogResult.OK;
            }
        }

        public virtual void ShowError(string text, string caption)
        {
            ShowError(text, caption, null);
        }

        public virtual void ShowError(string text, string caption, Exception ex)
        {
            // An empty caption falls back to the application name.
            caption = !string.IsNullOrEmpty(caption) ? caption : SmartApplication.Instance.ApplicationName;
            string message = null;
            ExceptionType type = default(ExceptionType);

            // Informative exceptions supply their own message and type. Critical ones get the
            // error icon, the rest the information icon, and nothing else is shown.
            if (ex.IsInformativeException(ref type, ref message))
            {
                ChooseBox.Show(message, caption, type == ExceptionType.Critical ? ChooseIcons.Error : ChooseIcons.Information);
                return;
            }

            // With both text and exception, the message is the text, a blank line, then the
            // exception message.
            message = ex != null
                ? (!string.IsNullOrEmpty(text) ? string.Format("{0}{1}{1}{2}", text, Environment.NewLine, ex.Message) : ex.Message)
                : text;

            // The check ignores case, so "<HTML" is caught as well.
            if (message.ToLower().Contains("<html"))
            {
                ShowHtmlErrorInternal(message, caption, ex);
            }
            else if (ex == null)
            {
                // Without an exception, a plain OK dialog with the error icon is shown; with one,
                // ExceptionMsgBox receives the exception and the original text.
                Show(
                    message, caption, ChooseBoxButtons.OK, ChooseIcons.Error, ChooseBoxDefaultButton.Button1);
            }
            else
            {
                ExceptionMsgBox.Show(ex, text,
                    GetExceptionMsgBoxParams(caption));
            }
        }

        public virtual void ShowMDIError(object container, Exception ex)
        {
            // The container must implement IHostContainer, or the cast throws
            // InvalidCastException.
            var mainForm = (IHostContainer)container;

            // A null caption makes GetExceptionMsgBoxParams use the project title or application
            // name.
            ExceptionMsgBox.ShowInContainer(ex, mainForm, GetExceptionMsgBoxParams(null));
        }

        private static void ShowHtmlErrorInternal(string text, string caption, Exception ex)
        {
        }

        public static ExceptionMsgBoxParams GetExceptionMsgBoxParams(string caption)
        {
            
            var addInfo = new StringBuilder();

            var appContext = ApplicationContext.Current;

            string boxCaption;
            // Once the project class is built, the extra info holds user info, a blank line and
            // its database info, and the project title becomes the fallback caption. Otherwise
            // only database info for null is added, with the application name as fallback.
            if (appContext.ProjectClassBuilt)
            {
                var pinfo = appContext.ProjectClass;
                addInfo.AppendLine(pinfo.UserInfo).AppendLine().AppendLine(ProjectClass.GetDbInfo(pinfo));
                boxCaption = pinfo.Title;
            }
            else
            {
                addInfo.AppendLine(ProjectClass.GetDbInfo(null));
                boxCaption = SmartApplication.Instance.ApplicationName;
            }

            // The WebService line shows "-" when no application server is used; otherwise it shows
            // the server followed by the service version in parentheses.
            addInfo.AppendLine(string.Format("WebService: {0}", !CustomSettings<SystemSettings, PlatformConfigSection>.Config.UseAppServer ? "-" : CustomSettings<SystemSettings, PlatformConfigSection>.Config.AppServer + "   (" + ApplicationContext.Current.ServiceVersion + ")"))
                .AppendLine(string.Format("Cache     : {0}", CacheHelper.CacheInfo));

            var par = new ExceptionMsgBoxParams
            {
                EmailAddress = !appContext.ProjectClassBuilt ? null : appContext.ProjectClass.EmailAddress,
                FormCaption = !string.IsNullOrEmpty(caption) ? caption : boxCaption,
                ProductName = SmartApplication.Instance.ApplicationName,
                ProductVersion = ApplicationContext.Current.ApplicationVersion,
                AdditionalInfo = addInfo.ToString(),
            };

            return par;
        }

        public static bool FixedMaximumWidth = true;
    }
}
