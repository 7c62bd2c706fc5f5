/*
 * Checks the PropertyBag as TypeDescriptor presents it, and two UI type editors that open tasks.
 * The two [Task] methods are found by TaskProvider.RegisterTasks, and each records its named
 * arguments in s_opened, which the tests reset and then read. Context stands in for the grid's
 * editor context: it exposes the descriptor, returns itself as the IWindowsFormsEditorService and
 * reports every dialog as OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using Allabex.Core.DomainObjects.Settings;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoViews.UIEditors;
using Allabex.Core.Tasks;
using Allabex.Core.Utils.PropertyBag;
using Allabex.Meta.MonoViews.UIEditors;
using Xunit;
using Application = Allabex.Core.MonoControls.Application;

namespace Allabex.MonoViews.Tests
{
    public class PropertyEditorsTests
    {
        /// <summary>
        /// Shared by the task methods and the tests. It is set to null before each editor call so
        /// that a dictionary from an earlier call is not read.
        /// </summary>
        private static Dictionary<string, object> s_opened;

        // the editors name the tasks' parameters (TaskInfo.Execute over a dictionary)
        [Task("Budget.Automat.Open")]
        private static void OpenAutomat(string code, string name, string docCode, object parentIdentifier, object propDesc)
        {
            s_opened = new Dictionary<string, object> { { "code", code }, { "name", name }, { "docCode", docCode }, { "parentIdentifier", parentIdentifier }, { "propDesc", propDesc } };
        }

        [Task("Core.Settings.CalendarEditor")]
        private static void OpenCalendar(object propDesc, DateTime date, Point location)
        {
            s_opened = new Dictionary<string, object> { { "propDesc", propDesc }, { "date", date }, { "location", location } };
        }

        /// <summary>
        /// GetService returns this object only for IWindowsFormsEditorService and null for any
        /// other service. DropDownControl and CloseDropDown do nothing.
        /// </summary>
        internal class Context : ITypeDescriptorContext, IServiceProvider, IWindowsFormsEditorService
        {
            public Context(PropertyDescriptor descriptor) { PropertyDescriptor = descriptor; }
            public PropertyDescriptor PropertyDescriptor { get; private set; }
            public IContainer Container { get { return null; } }
            public object Instance { get { return null; } }
            public void OnComponentChanged() { }
            public bool OnComponentChanging() { return true; }
            public object GetService(Type serviceType) { return serviceType == typeof(IWindowsFormsEditorService) ? this : null; }
            public void CloseDropDown() { }
            public void DropDownControl(MonoControl control) { }
            public MonoDialogResult ShowDialog(MonoForm dialog) { return MonoDialogResult.OK; }
        }

        // The settings grid lists the bag's browsable properties (as MonoPropertyGrid asks for them) and hands edits to SetValue.
        [Fact]
        public void BagListsBrowsablePropertiesAndWritesThroughItsEvents()
        {
            // The bag keeps no values of its own. The GetValue and SetValue handlers below read
            // and write this dictionary.
            var values = new Dictionary<string, object> { { "Period", "2024" } };
            var bag = new PropertyBag("DOC", "Document");
            bag.Properties.Add(new PropertySpec("Period", typeof(string), "Main", null, "2024"));
            // Marked not browsable, so the browsable-only query below leaves it out.
            bag.Properties.Add(new PropertySpec("Hidden", typeof(string), "Main", null, null) { Attributes = new Attribute[] { BrowsableAttribute.No } });
            bag.GetValue += (s, e) => e.Value = values[e.Property.Name];
            bag.SetValue += (s, e) => values[e.Property.Name] = e.Value;

            // Filters on BrowsableAttribute.Yes, as MonoPropertyGrid does, so only Period remains.
            var props = TypeDescriptor.GetProperties(bag, new Attribute[] { BrowsableAttribute.Yes });
            Assert.Equal(1, props.Count);
            // Writing through the descriptor raises the bag's SetValue, which stores "2025" in the
            // dictionary, and reading it back raises GetValue.
            props[0].SetValue(bag, "2025");
            Assert.Equal("2025", values["Period"]);
            Assert.Equal("2025", props[0].GetValue(bag));
            Assert.Equal("Main", props[0].Category);
        }

        // An AUTOMAT_ setting's editor (chosen by the spec's editor name) opens the automat task with the setting and the bag's owner.
        [Fact]
        public void AutomatEditorOpensTheAutomatTaskForTheSetting()
        {
            // Registering the test type picks up its private static [Task] methods.
            TaskProvider.RegisterTasks(typeof(PropertyEditorsTests));
            var property = new ObjProperty { Name = "Route", DataType = "AUTOMAT_EDS", ObjCode = "DOC" };
            var bag = new PropertyBag("DOC", "Document") { Tag = "owner" };
            // The assembly-qualified EditorTypeName decides which editor GetEditor returns for
            // this property.
            bag.Properties.Add(new PropertySpec("Route", typeof(string), "Main", null, null) { Property = property, EditorTypeName = typeof(AutomatEditor).AssemblyQualifiedName });
            var descriptor = TypeDescriptor.GetProperties(bag)[0];
            var editor = (UITypeEditor)descriptor.GetEditor(typeof(UITypeEditor));
            s_opened = null;

            // The editor returns the value unchanged. The task gets DataType as code, the spec's
            // name, ObjCode as docCode, the bag's Tag as parentIdentifier and the descriptor
            // itself.
            Assert.Equal("x", editor.EditValue(new Context(descriptor), new Context(descriptor), "x"));
            Assert.Equal("AUTOMAT_EDS", s_opened["code"]);
            Assert.Equal("Route", s_opened["name"]);
            Assert.Equal("DOC", s_opened["docCode"]);
            Assert.Equal("owner", s_opened["parentIdentifier"]);
            Assert.Same(descriptor, s_opened["propDesc"]);
        }

        // The date editor opens the calendar task at today's date for an empty value, beside the cursor.
        [Fact]
        public void DateTimeEditorOpensTheCalendarAtToday()
        {
            Application.Init();
            TaskProvider.RegisterTasks(typeof(PropertyEditorsTests));
            var bag = new PropertyBag();
            bag.Properties.Add(new PropertySpec("Date", typeof(DateTime), null, null, null));
            var descriptor = TypeDescriptor.GetProperties(bag)[0];
            s_opened = null;

            // With a null value, the editor opens the calendar at DateTime.Today.
            new Allabex.Core.MonoViews.UIEditors.DateTimeEditor().EditValue(new Context(descriptor), new Context(descriptor), null);
            Assert.Equal(DateTime.Today, s_opened["date"]);
            Assert.Same(descriptor, s_opened["propDesc"]);
            // The location is 140 pixels left of the cursor's X. The cursor is read after the
            // call, so the check depends on it not moving in between. Y is not checked.
            Assert.Equal(MonoCursor.Position.X - 140, ((Point)s_opened["location"]).X);
        }
    }
}
