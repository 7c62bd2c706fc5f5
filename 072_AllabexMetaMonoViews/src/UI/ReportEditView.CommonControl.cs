/*
 * Builds one row of a report's parameter form from a ReportCommonControl, choosing the widgets by
 * its ControlType string. Most rows pair a caption label with an editor placed TAB pixels to its
 * right and stretched to the right edge of UltraPanelDynamic; both are registered through
 * AddControlToPanel. The shared field m_topControl is advanced by each row's height, so rows must
 * be created in display order. DATEBOX rows use m_listData to group two consecutive date editors
 * into one period box. Export-path and certificate rows create extra editors kept in
 * m_exportFolder, m_certCN and m_listControls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Allabex.Core.Configuration;
using Allabex.Core.DomainObjects;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.Core.MonoControls.Shared;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.ResourceProvider;
using Allabex.Core.Views;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.DomainObjects.Report;
using Allabex.Meta.MonoViews.KSControls;
using Allabex.Meta.Views;
using Allabex.Meta.Views.Objects;
using ControlSchema2 = Allabex.Meta.DomainObjects.ControlSchema2;

namespace Allabex.Meta.MonoViews.UI
{
    public partial class ReportEditView
    {
        /// <summary>
        /// Returns early when ShowControl rejects the descriptor, so nothing is created and
        /// m_topControl is left unchanged. Otherwise exactly one switch branch runs. The match on
        /// ControlType is case-sensitive, so a lower-case type such as "numberbox" falls through to
        /// the default branch.
        /// </summary>
        private void CreateCommonControl(ReportCommonControl rcc)
        {
            // A hidden parameter gets no widgets and takes no vertical space.
            if (!ShowControl(rcc))
                return;

            switch (rcc.ControlType)
            {
                case "CHECKBOX":
                    {
                        // The box starts ticked only when the stored value equals this literal
                        // exactly; any other value, including null, leaves it unticked.
                        bool isChecked = rcc.Value == "Вкл.";

                        MonoCheckEditor control = new MonoCheckEditor();
                        InitializeControl(control, 0, rcc);
                        // Width grows by 3 pixels per character of the caption plus 20, so a
                        // 10-character name gives 50 pixels.
                        control.Width = (rcc.Name.Length * 3) + 20;

                        control.Checked = isChecked;
                        // Advances the running vertical offset by this row's height so the next
                        // row is placed below it.
                        m_topControl += control.Size.Height;
                        AddControlToPanel(control, rcc);
                    }
                    break;
                case "OPTIONGROUP":
                    {
                        // The option group is laid out as a caption label on the left and an
                        // expander on the right that holds a radio set.
                        MonoLabel razdelLabel = new MonoLabel();
                        InitializeControl(razdelLabel, 250, rcc);
                        razdelLabel.Top = razdelLabel.Top + 5;
                        AddControlToPanel(razdelLabel, rcc);
                        // Pulls the offset back by 10 so the expander sits closer to the caption
                        // than a normal row would.
                        m_topControl = m_topControl - 10;

                        MonoExpander groupBox = new MonoExpander("");
                        MonoPanel groussPanel = new MonoPanel
                        {
                            Dock = MonoDockStyle.Fill
                        };
                        groupBox.Controls.Add(groussPanel);

                        InitializeControl(groupBox, 0, rcc);
                        // Clears the expander's caption so only the radio items are visible inside
                        // it.
                        groupBox.Text = null;
                        // Source is a comma-separated list and each piece becomes one radio item.
                        // Spaces after commas are kept, and a null Source throws here.
                        string[] sourceItems = rcc.Source.Split(new[] { ',' });
                        List<string> values = sourceItems.ToList();
                        MonoOptionSet uos = new MonoOptionSet
                        {
                            BorderStyle = MonoUIElementBorderStyle.Solid
                        };
                        uos.Top += 10;
                        uos.Left += 10;
                        uos.ItemSpacingVertical = 4;
                        uos.Appearance.BackColorDisabled = System.Drawing.Color.Transparent;

                        // Tracks the item with the most characters; its measured width later sets
                        // the width of the radio set.
                        var name = string.Empty;
                        foreach (var val in values)
                        {
                            uos.Items.Add(val);
                            if (val.Length > name.Length)
                                name = val;
                        }
                        // Height is one line of the configured font plus the item spacing and 2
                        // pixels, repeated for each item. With a font height of 15 and 3 items
                        // this gives (15 + 4 + 2) * 3 = 63.
                        var height = (int)((CustomSettings<SystemSettings, PlatformConfigSection>.Config.Font.GetHeight() + uos.ItemSpacingVertical + 2) * uos.Items.Count);
                        int equal = 0;
                        bool enabled = false;
                        // Only ReportSystemControls descriptors carry DisablePosition, a set of
                        // item indices; for other descriptors the loop below changes nothing.
                        var control = rcc as ReportSystemControls;
                        // The counter equal runs 0, 1, 2 … over the item positions. The flag is
                        // set as soon as any position appears in DisablePosition.
                        foreach (var item in uos.Items)
                        {
                            if (control != null && control.DisablePosition != null)
                            {
                                if (control.DisablePosition.Contains(equal++))
                                    enabled = true;
                            }
                        }
                        if (control != null && enabled)
                        {
                            // Removing the handler before adding it keeps a single subscription if
                            // the same radio set is configured more than once.
                            uos.ValueChanged -= uos_ValueChanged;
                            uos.ValueChanged += uos_ValueChanged;
                        }

                        groussPanel.Controls.Add(uos);

                        // The expander is 10 pixels taller than the item list. It grows another 10
                        // below when there are fewer than 7 items.
                        groupBox.Height = height + 10;
                        // For captions longer than 35 characters, the label is moved down and made
                        // as tall as the list so the wrapped text lines up with the group.
                        if (rcc.Name.Length > 35)
                        {
                            razdelLabel.Top += 10;
                            razdelLabel.Height = height;
                        }
                        groupBox.Left = razdelLabel.Left + razdelLabel.Width + TAB;
                        if (values.Count < 7)
                        {
                            groupBox.Height += 10;
                        }
                        // The expander fills the panel up to 5 pixels from its right edge, but
                        // never gets narrower than 150. With a panel 600 wide and Left at 300, 600
                        // - 300 - 10 = 290 is over 150, so the width becomes 295.
                        if (UltraPanelDynamic.Width - groupBox.Left - 10 > 150)
                        {
                            groupBox.Width = UltraPanelDynamic.Width - groupBox.Left - 5;
                        }
                        else
                        {
                            groupBox.Width = 150;
                        }

                        int radioWidth = 0;
                        // Measures the longest item in the configured font and adds 20 pixels,
                        // presumably for the radio glyph. The Graphics object is disposed right
                        // after.
                        using (var graphics = uos.CreateGraphics())
                        {
                            radioWidth = (int)graphics.MeasureString(name, CustomSettings<SystemSettings, PlatformConfigSection>.Config.Font).Width + 20;
                        }
                        // m_maxWidthControl keeps the widest radio set seen across all rows built
                        // so far.
                        if (radioWidth > m_maxWidthControl)
                            m_maxWidthControl = radioWidth;
                        var setRadioWidth = radioWidth;

                        uos.Size = new System.Drawing.Size(setRadioWidth, height);
                        uos.Width = setRadioWidth;
                        groupBox.Anchor = MonoAnchorStyles.Left | MonoAnchorStyles.Top | MonoAnchorStyles.Right;
                        // The offset advances by the expander's final height, which includes both
                        // extra 10-pixel additions.
                        m_topControl += groupBox.Size.Height;
                        AddControlToPanel(groupBox, rcc);
                    }
                    break;
                case "COMBOBOX":
                case "MONTHBOX":
                    {
                        // Combo and month rows share this branch; MONTHBOX only differs by having
                        // its Source and default Value filled in below.
                        MonoLabel label = new MonoLabel();
                        InitializeControl(label, 250, rcc);
                        // Captions longer than 39 characters get a label four font-sizes tall so
                        // the text can wrap.
                        if (rcc.Name.Length > 39)
                        {
                            label.Height = (int)label.Font.Size * 4;
                        }
                        label.Top = label.Top + 5;
                        AddControlToPanel(label, rcc);

                        // For MONTHBOX the descriptor's Source is overwritten with a fixed list,
                        // and an empty Value is replaced with its first item. Both changes stay on
                        // rcc after this method returns.
                        if (rcc.ControlType == "MONTHBOX")
                        {
                            rcc.Source =
                                "\u042F\u043D\u0432\u0430\u0440\u044C, \u0424\u0435\u0432\u0440\u0430\u043B\u044C, \u041C\u0430\u0440\u0442, \u0410\u043F\u0440\u0435\u043B\u044C, \u041C\u0430\u0439, \u0418\u044E\u043D\u044C, \u0418\u044E\u043B\u044C, \u0410\u0432\u0433\u0443\u0441\u0442, \u0421\u0435\u043D\u0442\u044F\u0431\u0440\u044C, \u041E\u043A\u0442\u044F\u0431\u0440\u044C, \u041D\u043E\u044F\u0431\u0440\u044C, \u0414\u0435\u043A\u0430\u0431\u0440\u044C";
                            if (string.IsNullOrEmpty(rcc.Value))
                                rcc.Value = "\u042F\u043D\u0432\u0430\u0440\u044C";
                        }

                        // The editor starts 5 pixels above the label's shifted top, so the two
                        // line up on the same baseline. DropDownList lets the user pick only from
                        // the listed items.
                        MonoComboEditor control = new MonoComboEditor
                        {
                            Top = label.Top - 5,
                            Height = label.Height,
                            Left = label.Left + label.Width + TAB,
                            Name = rcc.Code,
                            DropDownStyle = MonoDropDownStyle.DropDownList
                        };

                        var m = 0;

                        // A null Source leaves the combo empty. Each comma-separated piece is
                        // added in order and selected when it equals Value exactly. The month list
                        // has a space after each comma, so items after the first keep a leading
                        // space. If Value matches several items, the last match stays selected.
                        if (rcc.Source != null)
                        {
                            foreach (string str in rcc.Source.Split(new[] { ',' }))
                            {
                                control.Items.Add(str);
                                if (rcc.Value == str)
                                    control.SelectedIndex = m;
                                m++;
                            }
                        }
                        control.Enabled = rcc.Enabled;

                        control.Width = UltraPanelDynamic.Width - control.Left - 5;
                        control.Anchor = MonoAnchorStyles.Left | MonoAnchorStyles.Top | MonoAnchorStyles.Right;

                        // Subscribes to selection changes so SetToolTip can refresh the tooltip,
                        // then sets the initial tooltip from the text that is currently selected.
                        control.SelectedValueChanged += SetToolTip;

                        ShowToolTip(control, control.Text);

                        m_topControl += control.Size.Height;
                        AddControlToPanel(control, rcc);
                    }
                    break;
                // A list box row only produces its caption label; no editor is added and
                // m_topControl is not advanced.
                case "LISTBOX":
                    {
                        MonoLabel label = new MonoLabel();
                        InitializeControl(label, 250, rcc);
                        if (rcc.Name.Length > 40)
                        {
                            label.Height = (int)label.Font.Size * 4;
                        }
                        label.Top = label.Top + 5;
                        AddControlToPanel(label, rcc);
                        break;
                    }
                case "DATEBOX":
                    {
                        // With no m_listData, or with exactly two date editors already collected,
                        // the date is shown as a single labelled editor. Otherwise it joins the
                        // shared period box. A third date after a completed pair therefore becomes
                        // a standalone row.
                        if (m_listData == null || m_listData.Count == 2)
                        {
                            MonoLabel label = new MonoLabel();
                            InitializeControl(label, 250, rcc);
                            if (rcc.Name.Length > 40)
                            {
                                label.Height = (int)label.Font.Size * 4;
                            }
                            label.Top = label.Top + 5;
                            AddControlToPanel(label, rcc);

                            KSDateTimeEditor2 control = new KSDateTimeEditor2()
                            {
                                Width = 90,
                                Top = label.Top - 5,
                                Name = rcc.Code,
                                Left = label.Left + label.Width + TAB,
                                Font = CustomSettings<SystemSettings, PlatformConfigSection>.Config.Font
                            };

                            // Parsing uses day.month.year with dots. When the value does not parse
                            // (empty, null or another form), the editor is initialised and its
                            // text cleared so it shows blank.
                            var df = new System.Globalization.DateTimeFormatInfo();
                            df.ShortDatePattern = "dd.MM.yyyy";
                            df.DateSeparator = ".";
                            DateTime valDate;
                            if (DateTime.TryParse(rcc.Value, df, System.Globalization.DateTimeStyles.None, out valDate))
                            {
                                control.Initialize(valDate);
                            }
                            else
                            {
                                control.Initialize();
                                control.Text = null;
                            }

                            // The fixed 90-pixel width is scaled by the display factor before the
                            // row height is taken.
                            var factor = control.GetScalingFactor();
                            control.Width = control.Width.ScaleX(factor);

                            m_topControl += control.Size.Height;
                            AddControlToPanel(control, rcc);
                        }
                        else
                        {
                            // The first date of a pair creates the caption label and the PeriodBox
                            // expander. These are stored in m_groupBoxDateTime and
                            // m_groupBoxDateTimePanel, where the second date call finds them.
                            if (m_listData.Count == 0)
                            {
                                MonoLabel label = new MonoLabel();
                                InitializeControl(label, 250, "Период расчета", "Period", true, true);
                                label.Top = label.Top + 20;
                                AddControlToPanel(label, rcc);

                                m_groupBoxDateTime = new MonoExpander("PeriodBox") { Name = "PeriodBox" };
                                m_groupBoxDateTimePanel = new MonoPanel
                                {
                                    Dock = MonoDockStyle.Fill
                                };
                                m_groupBoxDateTime.Controls.Add(m_groupBoxDateTimePanel);

                                InitializeControl(m_groupBoxDateTime, 0, "", "PeriodBox", true, true);
                                m_groupBoxDateTime.Left = label.Left + label.Width + TAB;
                                m_groupBoxDateTime.Width = m_groupBoxDateTime.Width + 10;
                                m_groupBoxDateTime.Anchor = MonoAnchorStyles.Left | MonoAnchorStyles.Top;
                                AddControlToPanel(m_groupBoxDateTime, rcc);
                                // When the descriptor is not marked Save, the label and the period
                                // box are explicitly enabled.
                                if (!rcc.Save)
                                {
                                    label.Enabled = true;
                                    m_groupBoxDateTime.Enabled = true;
                                }
                            }
                            // Tag holds the descriptor so handlers such as calendar_Enter can
                            // reach it from the editor. Left is scaled together with width so the
                            // layout follows display scaling.
                            KSDateTimeEditor2 control = new KSDateTimeEditor2()
                            {
                                Width = 90,
                                Name = rcc.Code,
                                Left = 30,
                                Font = CustomSettings<SystemSettings, PlatformConfigSection>.Config.Font,
                                Tag = rcc
                            };

                            var factor = control.GetScalingFactor();
                            control.Width = control.Width.ScaleX(factor);
                            control.Left = control.Left.ScaleX(factor);

                            // Removes and re-adds calendar_Enter so a single subscription stays in
                            // place.
                            control.Enter -= calendar_Enter;
                            control.Enter += calendar_Enter;

                            // Adding to m_listData before the count test makes Count 1 for the
                            // first date and 2 for the second.
                            m_listData.Add(control);
                            MonoLabel label2 = new MonoLabel
                            {
                                Left = 5,
                                Font = CustomSettings<SystemSettings, PlatformConfigSection>.Config.Font,
                                Width = 20
                            };
                            label2.Scale2(label2.GetScalingFactor());
                            // The first date becomes the "from" row at the top of the box, with a
                            // short label and a button that opens PeriodClick. The second becomes
                            // the "to" row, placed one editor height plus 10 below the first.
                            if (m_listData.Count == 1)
                            {
                                control.Top = 10;
                                label2.Text = "c";
                                // The assignment chain sets both label2.Top and the view's own Top
                                // to 3 pixels below the editor's top.
                                Top = label2.Top = control.Top + 3;
                                m_groupBoxDateTimePanel.Controls.Add(label2);

                                MonoButton standartBtn = new MonoButton() { Text = "Период", Top = control.Top, Left = control.Left + control.Width + 5 };
                                factor = control.GetScalingFactor();
                                standartBtn.Width = standartBtn.Width.ScaleX(factor);
                                standartBtn.Height = standartBtn.Height.ScaleY(factor);
                                standartBtn.Click += PeriodClick;
                                m_groupBoxDateTimePanel.Controls.Add(standartBtn);
                            }
                            else
                            {
                                // The box is resized to hold two editors plus 30 pixels.
                                // m_topControl advances only here, once per pair, by the box's
                                // full height.
                                m_groupBoxDateTime.Height = (2 * control.Height) + 30;
                                control.Top = m_listData[0].Top + control.Height + 10;

                                label2.Text = "по";
                                label2.Top = control.Top + 3;
                                m_groupBoxDateTimePanel.Controls.Add(label2);
                                m_topControl += m_groupBoxDateTime.Size.Height;
                            }

                            var df = new System.Globalization.DateTimeFormatInfo();
                            df.ShortDatePattern = "dd.MM.yyyy";
                            df.DateSeparator = ".";
                            DateTime valDate;
                            // Same dotted day.month.year parsing as the standalone date; an
                            // unparsable value leaves the editor blank.
                            if (DateTime.TryParse(rcc.Value, df, System.Globalization.DateTimeStyles.None, out valDate))
                            {
                                control.Initialize(valDate);
                            }
                            else
                            {
                                control.Initialize();
                                control.Text = null;
                            }

                            m_groupBoxDateTimePanel.Controls.Add(control);
                        }
                        break;
                    }
                // A closed selection box shows only the part of Value after the first '#', as long
                // as '#' is not the first character. For example, "12#abc" displays "abc"; a value
                // without '#' leaves the box empty.
                case "SELBOX_CLOSE":
                    {
                        MonoLabel label = new MonoLabel();
                        InitializeControl(label, 250, rcc);
                        if (rcc.Name.Length > 40)
                        {
                            label.Height = (int)label.Font.Size * 4;
                        }
                        label.Top = label.Top + 5;
                        AddControlToPanel(label, rcc);

                        var control = new KSTextBox2
                        {
                            Top = label.Top - 5,
                            Height = label.Height,
                            Left = label.Left + label.Width + TAB,
                            Name = rcc.Code
                        };
                        if (!string.IsNullOrEmpty(rcc.Value))
                            if (rcc.Value.IndexOf("#") > 0)
                            {
                                control.Text = rcc.Value.Substring(rcc.Value.IndexOf("#") + 1);
                            }

                        // The schema ties the text box to a dictionary whose code is Source.
                        // Dictionary calls go through getDict with fixed parameters, and lost
                        // focus runs Valid. Initialize is called after the schema is assigned.
                        control.Schema = new ControlSchema2
                        {
                            DictionaryCode = rcc.Source,
                            TableName = rcc.Code,
                            Tooltip = "SELBOX_CLOSE",
                            ControlDictionaryMethod = new Functions
                            {
                                Items = new[] {
                                new FunctionsFunction {
                                    Name = "getDict",
                                    Param = new [] {
                                        new FunctionsFunctionParam { Name = "cDict", Type = "string", Value = rcc.Source },
                                        new FunctionsFunctionParam { Name = "cConditionCl", Type = "string", Value = "" },
                                        new FunctionsFunctionParam { Name = "Mode", Type = "string", Value = 0.ToString() },
                                        new FunctionsFunctionParam { Name = "CacheOff", Type = "string", Value = "true" }
                                    }
                                }
                            }
                            },
                            ControlLostFocusMethod = new Functions
                            {
                                Items = new[] {
                                new FunctionsFunction {
                                    Name = "Valid"
                                }
                            }
                            }
                        };

                        control.Initialize();

                        // Dictionary lookups raised by the box are handled by this view's
                        // DictionaryCallEventHandler.
                        control.DictionaryCallEvent += DictionaryCallEventHandler;

                        control.Enabled = rcc.Enabled;

                        control.Width = UltraPanelDynamic.Width - control.Left - 5;
                        control.Anchor = MonoAnchorStyles.Left | MonoAnchorStyles.Top | MonoAnchorStyles.Right;

                        ShowToolTip(control, control.Text);

                        m_topControl += control.Size.Height;
                        AddControlToPanel(control, rcc);
                    }
                    break;
                // An open selection box differs from the closed one by showing the whole Value and
                // by having no lost-focus method in its schema.
                case "SELBOX_OPEN":
                    {
                        MonoLabel label = new MonoLabel();
                        InitializeControl(label, 250, rcc);
                        if (rcc.Name.Length > 40)
                        {
                            label.Height = (int)label.Font.Size * 4;
                        }
                        label.Top = label.Top + 5;
                        AddControlToPanel(label, rcc);

                        var control = new KSTextBox2
                        {
                            Top = label.Top - 5,
                            Height = label.Height,
                            Left = label.Left + label.Width + TAB,
                            Name = rcc.Code
                        };
                        // The full stored value, including any '#' part, is shown as typed text.
                        if (!string.IsNullOrEmpty(rcc.Value))
                            control.Text = rcc.Value;

                        control.Schema = new ControlSchema2
                        {
                            DictionaryCode = rcc.Source,
                            TableName = rcc.Code,
                            Tooltip = "SELBOX_OPEN",
                            ControlDictionaryMethod = new Functions
                            {
                                Items = new[] {
                                new FunctionsFunction {
                                    Name = "getDict",
                                    Param = new [] {
                                        new FunctionsFunctionParam { Name = "cDict", Type = "string", Value = rcc.Source },
                                        new FunctionsFunctionParam { Name = "cConditionCl", Type = "string", Value = "" },
                                        new FunctionsFunctionParam { Name = "Mode", Type = "string", Value = 0.ToString() },
                                        new FunctionsFunctionParam { Name = "CacheOff", Type = "string", Value = "true" }
                                    }
                                }
                            }
                            }
                        };

                        control.Initialize();

                        control.DictionaryCallEvent += DictionaryCallEventHandler;
                        control.Enabled = rcc.Enabled;

                        control.Width = UltraPanelDynamic.Width - control.Left - 5;
                        control.Anchor = MonoAnchorStyles.Left | MonoAnchorStyles.Top | MonoAnchorStyles.Right;

                        ShowToolTip(control, control.Text);

                        m_topControl += control.Size.Height;
                        AddControlToPanel(control, rcc);
                        break;
                    }
                // A number row uses a plain text editor. It gets the same label layout as other
                // rows, with wrapping for captions over 35 characters.
                case "NUMBERBOX":
                    {
                        MonoLabel label = new MonoLabel();
                        InitializeControl(label, 250, rcc);
                        if (rcc.Name.Length > 35)
                        {
                            label.Height = (int)label.Font.Size * 4;
                        }
                        label.Top = label.Top + 5;
                        AddControlToPanel(label, rcc);

                        MonoTextEditor control = new MonoTextEditor
                        {
                            Top = label.Top - 5,
                            Left = label.Left + label.Width + TAB,
                            Height = label.Height,
                            Name = rcc.Code,
                            Enabled = rcc.Enabled
                        };
                        // For long captions the label is lifted back by 5 after the editor was
                        // placed from its earlier top. This leaves the editor lower than the
                        // label's top.
                        if (rcc.Name.Length > 35)
                        {
                            label.Top = label.Top - 5;
                        }
                        control.Width = UltraPanelDynamic.Width - control.Left - 5;
                        control.Anchor = MonoAnchorStyles.Left | MonoAnchorStyles.Top | MonoAnchorStyles.Right;

                        m_topControl += control.Size.Height;
                        // Extra rules from the descriptor's Attributes are applied by
                        // SetControlAttributes only when Attributes is present.
                        if (rcc.Attributes != null)
                        {
                            SetControlAttributes(control, rcc.Attributes);
                        }
                        AddControlToPanel(control, rcc);
                        break;
                    }
                default:
                    {
                        // A descriptor with no ControlType produces nothing.
                        if (string.IsNullOrEmpty(rcc.ControlType))
                            break;

                        MonoLabel razdelLabel = new MonoLabel();
                        InitializeControl(razdelLabel, 250, rcc);
                        if (rcc.Name.Length > 35)
                        {
                            razdelLabel.Height = (int)razdelLabel.Font.Size * 4;
                        }
                        razdelLabel.Top = razdelLabel.Top + 5;
                        AddControlToPanel(razdelLabel, rcc);

                        string type = rcc.ControlType;

                        MonoControl control;
                        // Both branches create the same editor type, so the MaskEdit check
                        // currently picks the same control either way.
                        if (rcc.Attributes != null &&
                            rcc.Attributes.Ctrl.GetPropByName("Type") != null &&
                            rcc.Attributes.Ctrl.GetPropByName("Type").value == "MaskEdit")
                        {
                            control = new MonoTextEditor();
                        }
                        else
                        {
                            control = new MonoTextEditor();
                        }

                        control.Top = razdelLabel.Top - 5;
                        control.Left = razdelLabel.Left + razdelLabel.Width + TAB;

                        control.Height = razdelLabel.Height;
                        control.Name = rcc.Code;
                        control.Enabled = rcc.Enabled;
                        // Text changes refresh the tooltip through SetToolTip. Value is assigned
                        // after subscribing, so the first assignment already fires it.
                        control.TextChanged += SetToolTip;

                        control.Text = rcc.Value;

                        // Type comparison here ignores case and surrounding spaces, and "editbox"
                        // and "numberbox" are treated as "textbox". For any other type only the
                        // caption label reaches the panel.
                        if (type.ToLower().Trim() == "editbox" || type.ToLower().Trim() == "numberbox")
                        {
                            type = "textbox";
                        }
                        if (type.ToLower().Trim() == "textbox")
                        {
                            if (rcc.Name.Length > 35)
                            {
                                razdelLabel.Top = razdelLabel.Top - 5;
                            }
                            switch (rcc.Code)
                            {
                                // The export path gets its own editor, m_exportFolder, with a
                                // browse button wired to Review_Click. It goes straight into
                                // m_listControls, while the generic editor is hidden but still
                                // added to the panel below.
                                case "SQUERY_EXPORT_PATH":

                                    m_exportFolder = new MonoTextEditor();
                                    m_exportFolder.Top = razdelLabel.Top - 5;
                                    m_exportFolder.Left = razdelLabel.Left + razdelLabel.Width + TAB;
                                    m_exportFolder.Width = UltraPanelDynamic.Width - razdelLabel.Width - 20 - 20;
                                    m_exportFolder.Height = razdelLabel.Height;
                                    m_exportFolder.Font = CustomSettings<SystemSettings, PlatformConfigSection>.Config.Font;
                                    m_exportFolder.Anchor = MonoAnchorStyles.Left | MonoAnchorStyles.Top | MonoAnchorStyles.Right;

                                    MonoEditorButton exportBtn = new MonoEditorButton();
                                    MonoAppearance exportBtnAppearance = new MonoAppearance();

                                    exportBtnAppearance.Image = ResourceProvider.LoadImage("open");
                                    exportBtnAppearance.ImageHAlign = MonoHAlign.Center;

                                    exportBtn.Appearance = exportBtnAppearance;
                                    exportBtn.Click += Review_Click;

                                    m_exportFolder.ButtonsRight.Add(exportBtn);

                                    m_exportFolder.Name = rcc.Code;
                                    m_exportFolder.Text = rcc.Value;
                                    ((ReportOutcomeInfo)OutcomeInfo).ExportFile = rcc.Value;

                                    control.Enabled = rcc.Enabled;
                                    m_listControls.Add(m_exportFolder);
                                    // Adds 10 extra pixels on top of the row height added after
                                    // the switch.
                                    m_topControl += 10;
                                    control.Visible = false;
                                    break;
                                // A narrow, right-aligned field 50 pixels wide; it is not anchored
                                // to stretch.
                                case "SQUERY_UNION_EDS_REQ_LEVEL":
                                    control.Width = 50;

                                    ((MonoTextEditor)control).Appearance.TextHAlign = MonoHAlign.Right;
                                    break;
                                // The certificate name is shown in a read-only editor, m_certCN,
                                // which can only be changed through its two buttons.
                                // SelectCert_Click picks a certificate and SelectCertDel_Click
                                // removes it. The generic editor is hidden in the same way as for
                                // the export path.
                                case "SQUERY_CERTIFICATE_NAME":
                                    m_certCN = new MonoTextEditor();
                                    m_certCN.Top = razdelLabel.Top - 5;
                                    m_certCN.Left = razdelLabel.Left + razdelLabel.Width + TAB;
                                    m_certCN.Width = UltraPanelDynamic.Width - razdelLabel.Width - 20 - 20;
                                    m_certCN.Height = razdelLabel.Height;
                                    m_certCN.Font = CustomSettings<SystemSettings, PlatformConfigSection>.Config.Font;
                                    m_certCN.Anchor = MonoAnchorStyles.Left | MonoAnchorStyles.Top | MonoAnchorStyles.Right;

                                    MonoEditorButton selectCertBtn = new MonoEditorButton();
                                    MonoAppearance selectCertBtnAppearance = new MonoAppearance();

                                    selectCertBtnAppearance.Image = ResourceProvider.LoadImage("user_cert");
                                    selectCertBtnAppearance.ImageHAlign = MonoHAlign.Center;

                                    selectCertBtn.Appearance = selectCertBtnAppearance;
                                    selectCertBtn.Click += SelectCert_Click;

                                    m_certCN.ButtonsRight.Add(selectCertBtn);

                                    MonoEditorButton selectCertDelBtn = new MonoEditorButton();
                                    MonoAppearance selectCertDelBtnAppearance = new MonoAppearance();

                                    selectCertDelBtnAppearance.Image = ResourceProvider.LoadImage("delete");
                                    selectCertDelBtnAppearance.ImageHAlign = MonoHAlign.Center;

                                    selectCertDelBtn.Appearance = selectCertDelBtnAppearance;
                                    selectCertDelBtn.Click += SelectCertDel_Click;

                                    m_certCN.ButtonsRight.Add(selectCertDelBtn);

                                    m_certCN.ReadOnly = true;

                                    m_certCN.Name = rcc.Code;
                                    m_certCN.Text = rcc.Value;
                                    m_listControls.Add(m_certCN);
                                    m_topControl += 10;

                                    control.Enabled = rcc.Enabled;
                                    control.Visible = false;
                                    break;
                                default:
                                    control.Width = UltraPanelDynamic.Width - control.Left - 5;
                                    control.Anchor = MonoAnchorStyles.Left | MonoAnchorStyles.Top | MonoAnchorStyles.Right;
                                    break;
                            }
                            // A caption containing either literal word turns the editor multiline
                            // at double height, and that doubled height is what the offset
                            // advances by.
                            if (!string.IsNullOrEmpty(rcc.Name))
                            {
                                if (rcc.Name.IndexOf("Наименование") != -1 || rcc.Name.IndexOf("Название") != -1)
                                {
                                    ((MonoTextEditor)control).Multiline = true;
                                    control.Height = control.Height * 2;
                                }
                            }

                            if (rcc.Attributes != null)
                            {
                                SetControlAttributes(control, rcc.Attributes);
                            }
                            // Every textbox type, hidden ones included, advances the offset and is
                            // registered with the panel.
                            m_topControl += control.Size.Height;
                            AddControlToPanel(control, rcc);
                        }
                        break;
                    }
            }
        }
    }
}
