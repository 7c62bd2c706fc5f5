/*
 * Tests two parts of the desktop UI. The first resolves the users-and-groups view from the view
 * registry by its interface. It feeds the view a group with two users, one preset as checked,
 * clicks OK through the private button and reads the selection from the outcome event. The second
 * writes a text to a temporary file with OpenTextToNotepad. It then finds the editor window by a
 * title built from the file path.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoControls.Utils;
using Allabex.Core.MonoViews.UI;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.Views.Abstract;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.Objects;
using Allabex.Core.Views.UI;
using Xunit;
using Application = Allabex.Core.MonoControls.Application;

namespace Allabex.MonoViews.Tests
{
    public class UsersGroupsViewTests
    {
        // the outcome the users-and-groups presenter (in no part) gives its view
        private class UsersModel : BaseViewableOutcomeInfo, IUsersGroupsModel
        {
            public string Title { get; set; }

            public NavigationTreeOutcome TreeOutcome { get; set; }
        }

        // The choice of users and groups, found by its contract: the accounts preset by the caller are
        // checked, and selecting reports each checked account (by number) with its name, note and kind.
        [Fact]
        public void ChoiceReportsThePresetCheckedAccounts()
        {
            Application.Init();
            var outcome = new NavigationTreeOutcome();
            var group = outcome.Tree.AddChild(new UsersGroupsItem { NodeId = "g1", Name = "Бухгалтерия", UID = "10", DefaultName = "Бухгалтерия", Note = "", Type = "G" });
            group.AddChild(new UsersGroupsItem { NodeId = "u1", Name = "Иванов", UID = "11", DefaultName = "ivanov", Note = "кассир", Type = "U" });
            group.AddChild(new UsersGroupsItem { NodeId = "u2", Name = "Петров", UID = "12", DefaultName = "petrov", Note = "", Type = "U" });
            ViewProvider.RegisterViews(typeof(UsersGroupsView).Assembly);
            // Resolving by interface checks that registering the assembly maps IUsersGroupsView to
            // this class.
            var view = Assert.IsType<UsersGroupsView>(ViewProvider.ResolveView<IUsersGroupsView>());
            view.OutcomeInfo = new UsersModel
            {
                TreeOutcome = outcome,
                OutcomeIdentifier = new UsersGroupsIdentifier { MultiSelect = true, CheckedLinks = new List<string> { "11" } }
            };
            SelectedViewEventArgs selected = null;
            // The as cast turns any other kind of event args into null.
            view.ViewOutcomeEvent += (sender, e) => selected = e as SelectedViewEventArgs;
            try
            {
                view.Draw(null);
                Assert.Equal("Пользователи и группы", view.Caption);
                ((MonoButton)typeof(UsersGroupsView).GetField("btnOK", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view)).PerformClick();

                // The uids entry maps the account number to its default name, note and kind; the
                // preset UID "11" comes back as key 11.
                var uids = (Dictionary<int, string[]>)selected.Rows[0]["uids"];
                Assert.Equal(new[] { "ivanov", "кассир", "U" }, uids.Single(p => p.Key == 11).Value);
                // Single confirms that neither the group nor the unchecked second user was
                // reported.
                Assert.Single(uids);
            }
            finally
            {
                view.Dispose();
            }
        }

        // A text is opened in the program's own editor window, over the temporary file it is written to.
        [Fact]
        public void TextOpensInTheEditorWindow()
        {
            Application.Init();
            // The extension returns the path of the file it wrote; the path is used both to read
            // the text back and to match the window title.
            var file = "первая строка".OpenTextToNotepad();
            try
            {
                Assert.Equal("первая строка", File.ReadAllText(file));
                // OfType keeps only the program's own editor windows, and the title must be the
                // file path followed by " - Блокнот".
                var window = Gtk.Window.ListToplevels().OfType<NotepadWindow>().Single(w => w.Title == file + " - Блокнот");
                window.Destroy();
            }
            finally
            {
                // Deleted in finally so the temporary file is removed even when the window lookup
                // throws.
                File.Delete(file);
            }
        }
    }
}
