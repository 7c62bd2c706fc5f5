using System.IO;
using System.Linq;
using System.Xml;
using Allabex.Core.MonoControls;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.MonoViews.KSControls;
using Allabex.Meta.MonoViews.UI;
using Allabex.Meta.Views;
using Allabex.Meta.Views.ViewStates;
using Allabex.Core.Views.Abstract;
using Allabex.Meta.Views.Controls;
using Xunit;

namespace Allabex.MonoViews.Tests
{
    // 072's form controls take their look from the control schema, as the form builder sets them up:
    // the schema first, then Initialize and AdditionalTune through IKSControl.
    public class MetaFormControlsTests
    {
        private static void SetUp(IKSControl control, ControlSchema2 schema)
        {
            control.Schema = schema;
            control.Initialize();
            control.AdditionalTune();
        }

        [Theory]
        [InlineData("VERTICAL", MonoOrientation.Vertical)]
        [InlineData("diagonal", MonoOrientation.Horizontal)]
        [InlineData(null, MonoOrientation.Horizontal)]
        public void SplitterTakesItsOrientationFromTheSchema(string orientation, MonoOrientation expected)
        {
            Application.Init();
            var schema = new ControlSchema2 { ObjectCode = "split1" };
            if (orientation != null)
                schema.Attributes["Orientation"] = orientation;
            var splitter = new KSSplitter2 { Orientation = MonoOrientation.Vertical };

            SetUp(splitter, schema);

            Assert.Equal(expected, splitter.Orientation);
            Assert.Empty(splitter.KSControls);
        }

        [Fact]
        public void GroupBoxShowsTheSchemaTitleAndKeepsItsCaptionWithoutOne()
        {
            Application.Init();
            var titled = new KSGroupBox2 { Text = "caption" };
            var untitled = new KSGroupBox2 { Text = "caption" };

            SetUp(titled, new ControlSchema2 { ObjectCode = "group1", Title = "Реквизиты" });
            SetUp(untitled, new ControlSchema2 { ObjectCode = "group2", Title = "" });

            Assert.Equal("Реквизиты", titled.Text);
            Assert.Equal("caption", untitled.Text);
        }

        // The procedure-call editor reads a call into its rows and writes it back: a non-variable row
        // keeps var="0" and loses its output flag; a variable row omits the default var="1".
        [Fact]
        public void XmlEditorReadsAndWritesAProcedureCall()
        {
            Application.Init();
            var view = new XMLEditView("<proc name=\"dbo.calc\"><param name=\"year\" value=\"2024\" var=\"0\" output=\"1\"/><param name=\"total\" value=\"total\" output=\"1\"/></proc>");

            var document = new XmlDocument();
            document.LoadXml(view.XMLText);

            Assert.Equal("dbo.calc", document.DocumentElement.GetAttribute("name"));
            var parameters = document.DocumentElement.SelectNodes("param");
            Assert.Equal(2, parameters.Count);
            var year = (XmlElement)parameters[0];
            Assert.Equal("2024", year.GetAttribute("value"));
            Assert.Equal("0", year.GetAttribute("var"));
            Assert.False(year.HasAttribute("output"));
            var total = (XmlElement)parameters[1];
            Assert.False(total.HasAttribute("var"));
            Assert.Equal("1", total.GetAttribute("output"));
        }
    
        // 072's views are found by their view contracts, as the module registers its assembly: the folder
        // question starts at the configured folder and names the template file it could not find there.
        [Fact]
        public void RegisteredFolderQuestionShowsTheMissingTemplate()
        {
            Application.Init();
            ViewProvider.RegisterViews(typeof(XMLEditView).Assembly);
            var view = ViewProvider.ResolveView<ISelectDirectoryView>();
            var folder = Path.Combine(Path.GetTempPath(), "templates");

            view.Draw(new SelectDirectoryViewState { Caption = "Шаблоны", InitDirectory = folder, NameTemplate = "act.frx" });

            Assert.IsType<SelectDirectoryView>(view);
            Assert.Equal(folder, view.Dir);
            Assert.Equal("Шаблоны", ((MonoControl)view).Text);
            Assert.Contains(((MonoControl)view).Controls.Cast<MonoControl>().SelectMany(Flatten).OfType<MonoLabel>(),
                label => label.Text.Contains(Path.Combine(folder, "act.frx")));
        }

        private static System.Collections.Generic.IEnumerable<MonoControl> Flatten(MonoControl control)
        {
            return new[] { control }.Concat(control.Controls.Cast<MonoControl>().SelectMany(Flatten));
        }

        // The tab grid of a document form puts its tabs on the left once tuned (the toolkit rejects
        // a layout style it does not know).
        [Fact]
        public void TabGridPutsItsTabsOnTheLeft()
        {
            Application.Init();
            var tabs = new KSTabGridControl();

            SetUp(tabs, new ControlSchema2 { ObjectCode = "tabs1" });

            Assert.Equal(Allabex.Core.MonoControls.Mdi.MonoTabLayoutStyle.TabsOnLeft, tabs.TabLayoutStyle);
            Assert.Empty(tabs.KSControls);
        }

        // The autocomplete of a form takes each text editor once: a second registration of the
        // same editor fails, another editor is taken.
        [Fact]
        public void AutoCompleteTakesEachEditorOnce()
        {
            Application.Init();
            var manager = new Allabex.Meta.MonoViews.AutoCompleteManager();
            var editor = new Allabex.Core.MonoControls.MonoGtkEditors.MonoTextEditor();

            manager.InitializeAutoComplete(editor, "LINK");

            Assert.Throws<System.ArgumentException>(() => manager.InitializeAutoComplete(editor, "LINK"));
            manager.InitializeAutoComplete(new Allabex.Core.MonoControls.MonoGtkEditors.MonoTextEditor(), new System.Data.DataView(), "LINK");
        }
    }
}
