/*
 * Checks two layout effects. The first is how the loading indicator sizes and places its private
 * label and picture box from its caption. The second is how a grid takes captions, visibility and
 * chooser availability from a list header applied through the LIST_HEADER mask. The child controls
 * are private, so they are read by reflection.
 */
using System.Data;
using System.Reflection;
using Allabex.Core.DomainObjects.MetaData;
using Allabex.Core.DomainObjects.Settings;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Grid;
using Allabex.Core.MonoViews.Controls;
using Allabex.Core.MonoViews.Utils;
using Xunit;
using Application = Allabex.Core.MonoControls.Application;

namespace Allabex.MonoViews.Tests
{
    public class ControlsAndSchemaTests
    {
        // The loading indicator takes its caption's width and keeps its 24-pixel animation centred over it.
        [Fact]
        public void LoadingControlCentresItsAnimationOverTheCaption()
        {
            Application.Init();
            using (var control = new LoadingControl())
            {
                control.Label = "Загрузка списка документов...";
                // These field names must match the private fields of LoadingControl, or GetField
                // returns null.
                var picture = (MonoPictureBox)typeof(LoadingControl).GetField("pictureBox1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(control);
                var label = (MonoLabel)typeof(LoadingControl).GetField("label1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(control);
                Assert.Equal("Загрузка списка документов...", control.Label);
                Assert.Equal(label.Width, control.Width);
                // For example, a caption width of 224 puts the animation at (224 - 24) / 2 = 100.
                Assert.Equal((control.Width - 24) / 2, picture.Left);
            }
        }

        // A list's visual schema applied with its header: the form takes the list's title and each listed
        // column its caption, shown and offered in the column chooser; columns not listed are left as they were.
        [Fact]
        public void VisualSchemaHeaderCaptionsAndShowsTheListedColumns()
        {
            Application.Init();
            var table = new DataTable();
            table.Columns.Add("CODE");
            table.Columns.Add("NAME");
            using (var form = new MonoForm())
            {
                var grid = new MonoGridControl();
                form.Controls.Add(grid);
                // Binding creates the CODE and NAME columns. NAME is then hidden and excluded from
                // the chooser so the schema has both settings to undo.
                grid.SetDataBinding(table, null);
                grid.Columns["NAME"].Hidden = true;
                grid.Columns["NAME"].ExcludeFromColumnChooser = true;
                var schema = new VisualSchema(new GridSettings(),
                    new ListHeader { Title = "Банки", Column = new[] { new ListHeaderColumn { Field = "NAME", Title = "Наименование" } } });

                // With only the LIST_HEADER mask, the header drives the result while the empty
                // grid settings are passed alongside.
                grid.ApplyVisualSchema(schema, VisualSchemaGridMask.LIST_HEADER);

                // The title reaches the form that holds the grid, so the grid has to be on a form
                // first.
                Assert.Equal("Банки", form.Text);
                Assert.Equal("Наименование", grid.Columns["NAME"].Header.Caption);
                Assert.False(grid.Columns["NAME"].Hidden);
                Assert.False(grid.Columns["NAME"].ExcludeFromColumnChooser);
                // CODE is not in the header, so it keeps its field name as its caption.
                Assert.Equal("CODE", grid.Columns["CODE"].Header.Caption);
            }
        }
    }
}
