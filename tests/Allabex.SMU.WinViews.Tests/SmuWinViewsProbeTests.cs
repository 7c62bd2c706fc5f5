using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Allabex.Core.DomainControllers.Macro;
using Allabex.Core.DomainObjects;
using Allabex.Core.Tasks;
using Allabex.Meta.Views.Objects;
using Allabex.Meta.WinViews.UI;
using Allabex.SMU.WinViews.Tasks;
using Xunit;

namespace Allabex.SMU.WinViews.Tests
{
    // 021's task no other test runs: MSS.Email.AddFile, with the file picked in the open-file dialog.
    public class SmuWinViewsProbeTests
    {
        static SmuWinViewsProbeTests()
        {
            TaskProvider.RegisterTasks(typeof(WinViewTasks).Assembly);
        }

        private static IEnumerable<Control> All(Control control) =>
            control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));

        [Fact]
        public void EmailAddFile_AttachesThePickedFileToTheDocumentsFiles()
        {
            var file = Path.Combine(Path.GetTempPath(), "smu-mail-" + Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllText(file, "письмо");
            var data = new DataSet();
            data.Tables.Add("DOC");
            data.Tables.Add("ADDRESSES");
            var files = data.Tables.Add("FILES");
            files.Columns.Add("FILE_NAME", typeof(string));
            files.Columns.Add("FILE_DATA", typeof(byte[]));
            // The user picks the file in Mono's open-file dialog (its file name box and Open button).
            var timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                var dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => All(f).OfType<Button>().Any(b => b.Text.Replace("&", "") == "Open"));
                if (dialog == null)
                    return;
                timer.Stop();
                All(dialog).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown && !(c.GetType().Name == "DirComboBox")).Text = file;
                All(dialog).OfType<Button>().First(b => b.Text.Replace("&", "") == "Open").PerformClick();
            };
            using (var view = new DocumentEditView())
            {
                view.OutcomeInfo = new DocumentEditOutcomeInfo { Outcome = new DocumentEditOutcome { Data = data }, View = view };
                view.Draw(null);
                try
                {
                    timer.Start();
                    var macro = new MacroSequence(MacroFunctionsManager2.PrepareFunction("MSS.Email.AddFile", null)) { DocumentOutcomeInfo = view.OutcomeInfo };
                    MacroFunctionsManager2.ExecuteNextStep(null, macro);

                    Assert.True(macro.IsCompleted);
                    var row = Assert.Single(files.Rows.Cast<DataRow>());
                    Assert.Equal(Path.GetFileName(file), row["FILE_NAME"]);
                    Assert.Equal("письмо", Encoding.UTF8.GetString((byte[])row["FILE_DATA"]));
                }
                finally
                {
                    timer.Dispose();
                    File.Delete(file);
                }
            }
        }
    }
}
