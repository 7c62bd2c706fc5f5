using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Reflection;
using Allabex.Core.Collections;
using Allabex.Core.Configuration;
using Allabex.Core.DomainObjects;
using Allabex.Core.MonoControls;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.MonoViews.KSControls;
using Allabex.Meta.Views.Objects;
using Xunit;
using Application = Allabex.Core.MonoControls.Application;
using ControlSchema2 = Allabex.Meta.DomainObjects.ControlSchema2;

namespace Allabex.MonoViews.Tests
{
    // 072's form fields: a label's font size key, a link label's wrapped lines, the error marker of masked, numeric
    // and text fields, Leave of a cleared text field, remembered values and a greyed option.
    public class MetaFieldStateTests
    {
        // A label whose font size key is spelled "Font-Size" takes that size (the exact-key read threw).
        [Fact]
        public void LabelTakesAFontSizeKeyInOtherCase()
        {
            Application.Init();
            var label = new KSLabel2();

            label.AdditionalTune(new SerializableDictionary<string, string> { { "Font-Size", "12" } }, null);

            Assert.Equal(12f, label.Appearance.FontData.SizeInPoints);
        }

        // A link label narrower than its text grows by every wrapped line, the last partial one too (one was cut off).
        [Fact]
        public void LinkLabelGrowsByEveryWrappedLine()
        {
            Application.Init();
            var label = new KSLinkLabel { Text = "Ссылка на документ основания платежа" };
            var textSize = FontUtils.GetTextSize(label.Text, CustomSettings<SystemSettings, PlatformConfigSection>.Config.Font);
            label.Width = textSize.Width * 2 / 5;
            var height = label.Height;

            label.AdditionalTune(new SerializableDictionary<string, string> { { "width", label.Width.ToString() } }, null);

            Assert.Equal(height + textSize.Height * 2, label.Height);
        }

        // A masked field marked in error and then OK reports OK again (the error marker stayed).
        [Fact]
        public void MaskedFieldCorrectedAfterAnErrorReportsOk()
        {
            Application.Init();
            var field = new KSMaskedEditor { AllowEmpty = true };
            field.SetTextChanged();

            field.SetControlStatus(new ControlStateInfo { Status = ControlStatus.ERROR }, null);
            field.SetControlStatus(new ControlStateInfo { Status = ControlStatus.OK }, null);

            Assert.Equal(ControlStatus.OK, field.GetControlStatus(false));
        }

        // A numeric field reported not valid and then valid is valid again (the error marker stayed).
        [Fact]
        public void NumericFieldCorrectedAfterAnErrorIsValid()
        {
            Application.Init();
            var field = new KSNumericEditor2 { AllowEmpty = true, Value = 5m };
            typeof(KSNumericEditor2).GetMethod("OnValueChanged", BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(EventArgs) }, null).Invoke(field, new object[] { EventArgs.Empty });

            field.SetControlStatus(new ControlStateInfo { Status = ControlStatus.NotValid }, null);
            field.SetControlStatus(new ControlStateInfo { Status = ControlStatus.Valid }, null);

            Assert.Equal(ControlStatus.Valid, field.GetControlStatus(false));
        }

        // A text field marked in error and then OK reports OK again (the error marker stayed).
        [Fact]
        public void TextFieldCorrectedAfterAnErrorReportsOk()
        {
            Application.Init();
            var field = new KSTextBox2 { AllowEmpty = true };
            field.SetTextChanged();

            field.SetControlStatus(new ControlStateInfo { Status = ControlStatus.TextLengthError }, null);
            field.SetControlStatus(new ControlStateInfo { Status = ControlStatus.Ok }, null);

            Assert.Equal(ControlStatus.Ok, field.GetControlStatus(false));
        }

        // A text field cleared by the user still raises Leave when focus moves on (the early return skipped it).
        [Fact]
        public void ClearedTextFieldRaisesLeave()
        {
            Application.Init();
            var field = new KSTextBox2();
            field.SetTextChanged();
            var left = false;
            field.Leave += (s, e) => left = true;

            typeof(KSTextBox2).GetMethod("OnLeave", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(field, new object[] { EventArgs.Empty });

            Assert.True(left);
        }

        // A value validated again with ten values remembered keeps all ten (one was dropped needlessly).
        [Fact]
        public void ValueValidatedAgainKeepsAllTenRemembered()
        {
            Application.Init();
            var field = new KSTextBox2();
            for (var i = 0; i < 10; i++)
            {
                field.Text = "v" + i;
                field.AddRecord();
            }

            field.AddRecord();

            var remembered = field.GetFilterData();
            Assert.Equal(10, remembered.Count);
            Assert.Equal("v9", remembered[0][0]);
        }

        // A greyed option checked by the user never reaches the row (its key was written, then put back).
        [Fact]
        public void GreyedOptionIsNotWrittenToTheRow()
        {
            Application.Init();
            var data = new DataSet();
            var head = data.Tables.Add("HEAD");
            head.Columns.Add("KIND");
            head.Columns.Add("KIND_NAME");
            head.Rows.Add("first", "1");
            var options = new KSOptionSet
            {
                Schema = new ControlSchema2
                {
                    TableName = "HEAD", KeyColumnName = "KIND", ColumnName = "KIND_NAME",
                    ComboValues = new SerializableDictionary<string, string> { { "1", "first" }, { "2", "second" } },
                },
                OutcomeInfo = new DocumentEditOutcomeInfo { Outcome = new DocumentEditOutcome { Data = data } },
            };
            options.Initialize();
            options.Items[1].Appearance.ForeColor = Color.Gray;
            options.CheckedIndex = 0;
            var written = new List<object>();
            head.ColumnChanged += (s, e) => written.Add(e.ProposedValue);

            options.CheckedIndex = 1;

            Assert.DoesNotContain("second", written);
            Assert.Equal(0, options.CheckedIndex);
        }
    }
}
