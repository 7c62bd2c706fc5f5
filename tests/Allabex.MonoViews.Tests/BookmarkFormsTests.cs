using System.Reflection;
using Allabex.Core.DomainObjects.Bookmark;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.Core.MonoViews.Forms;
using Xunit;

namespace Allabex.MonoViews.Tests
{
    // 065's bookmark forms: the icon dialog and the bookmark's properties.
    public class BookmarkFormsTests
    {
        // A file of images (here the controls' assembly) lists its embedded images by their last name part,
        // and an image is taken from it by that name.
        [Fact]
        public void IconDialogListsTheImagesOfAnAssemblyFileAndGivesOneByName()
        {
            Application.Init();
            var file = typeof(MonoImageList).Assembly.Location;

            var dialog = new FormChangeIcon(file);
            bool warningImage;
            var image = FormChangeIcon.GetImage(file, "calendar", out warningImage);

            Assert.NotNull(Field<MonoImageList>(dialog, "ilIcon").Images["calendar"]);
            Assert.False(warningImage);
            Assert.NotNull(image);
        }

        // The properties form shows the bookmark's name and description; Save writes the edited ones back.
        [Fact]
        public void PropertiesFormSavesTheEditedNameAndDescription()
        {
            Application.Init();
            var item = new BookmarkItem { Name = "Отчёт", Description = "старое", Image = "report" };

            var form = new FormBookmarkProperty(item);
            var shown = Field<MonoTextEditor>(form, "utxtName").Text;
            Field<MonoTextEditor>(form, "utxtName").Text = "Отчёт за год";
            Field<MonoTextEditor>(form, "utxtDescription").Text = "новое";
            Field<MonoButton>(form, "btnSave").PerformClick();

            Assert.Equal("Отчёт", shown);
            Assert.Equal("Отчёт за год", item.Name);
            Assert.Equal("новое", item.Description);
        }

        private static T Field<T>(object form, string name)
        {
            return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }
    }
}
