/*
 * Checks that the group administrator import prompts through ChooseBox only once its tree table
 * holds rows. A recording IChooseBox is installed as the global chooser. The import then runs
 * twice on the same outcome info: first on an empty TREE table, then after one row is added. The
 * chooser is reset to null in a finally block so later tests never see the recorder.
 */
using System.Collections.Generic;
using System.Data;
using Allabex.Core.Data;
using Allabex.Core.Utils;
using Allabex.Meta.MonoViews.Tasks;
using Allabex.Meta.Views.Objects;
using Xunit;

namespace Allabex.MonoViews.Tests
{
    // 072's group administrator import: a tree that already has records asks whether to add or replace.
    public class MetaGroupAdminTasksTests
    {
        private class RecordingChooseBox : IChooseBox
        {
            public readonly List<string> Texts = new List<string>();

            public int Show(string text, string caption, ChooseIcons icon, string defaultButton, params string[] arrayButtons)
            {
                Texts.Add(text);
                return 3;
            }

            public int Show(string text, string caption, ChooseIcons icon, string buttons, int defaultButton)
            {
                Texts.Add(text);
                return 3;
            }
        }

        [Fact]
        public void ImportAsksOnlyWhenTheTreeHasRecords()
        {
            var tree = new DataSet();
            tree.Tables.Add("TREE").Columns.Add("ID", typeof(int));
            var info = new GroupAdminOutcomeInfo { Outcome = new RelationalOutcome { Data = tree } };
            var chooser = new RecordingChooseBox();
            ChooseBox.InitChooseBox(chooser);
            try
            {
                GroupAdminTasks.GroupAdminImport(info);
                // The second import sees this row because the outcome info wraps the same DataSet
                // object, not a copy.
                tree.Tables[0].Rows.Add(1);
                GroupAdminTasks.GroupAdminImport(info);

                // Exactly one recorded text shows the empty-tree call asked nothing and the call
                // with one row asked once.
                Assert.Equal(new[] { "В дереве уже существуют записи" }, chooser.Texts.ToArray());
            }
            finally
            {
                ChooseBox.InitChooseBox(null);
            }
        }
    }
}
