/*
 * Works the parameter property grid without showing a grid. Each test builds a DataTable of
 * parameter rows and wraps each row in an SmuObjDiscr inside an SmuSortablePropertyBag, then
 * drives the resulting descriptors through the type converters and editors. The converter tests
 * read and write values through the bag's GetValue and SetValue handlers, which go straight to the
 * row. The editor tests register the two private tasks below, which catch in s_macro the macro the
 * editor starts, and then check that macro's arguments. Context acts as both the descriptor
 * context and the editor service that converters and editors are handed.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Allabex.Core.DomainControllers.Macro;
using Allabex.Core.DomainObjects;
using Allabex.Core.Tasks;
using Allabex.Meta.Views.Objects;
using Allabex.Meta.WinViews.UI;
using Allabex.SMU.WinViews.UI.PropertyGridL.TypeEditors;
using Allabex.Core.Utils.PropertyBag;
using Allabex.SMU.WinViews.UI.PropertyGridL;
using Allabex.SMU.WinViews.UI.PropertyGridL.TypeConverters;
using Xunit;

namespace Allabex.SMU.WinViews.Tests
{
    public class PropertyGridTests
    {
        /// <summary>
        /// Shared by the tests of this class. Each editor test sets it to null before calling the
        /// editor, so only a macro started during that call can satisfy its asserts. xUnit runs the
        /// tests of one class one after another, so no two tests write it at once.
        /// </summary>
        private static MacroSequence s_macro;

        /// <summary>
        /// Registered by TaskProvider.RegisterTasks at the start of each editor test; it only keeps
        /// the macro it is run with, for the test to inspect.
        /// </summary>
        [Task("Msu.getDictProp")]
        private static void GetDictProp(MacroSequence macro) { s_macro = macro; }

        /// <summary>
        /// Does the same as the task above under the other name, so the macro lands in s_macro
        /// whichever of the two an editor runs.
        /// </summary>
        [Task("MSU.HistOpen")]
        private static void HistOpen(MacroSequence macro) { s_macro = macro; }

        /// <summary>
        /// Minimal context that carries only the PropertyDescriptor; Container and Instance are
        /// null, and component change notifications do nothing and always allow the change.
        /// </summary>
        private class Context : ITypeDescriptorContext, IWindowsFormsEditorService
        {
            public Context(PropertyDescriptor descriptor) { PropertyDescriptor = descriptor; }
            public PropertyDescriptor PropertyDescriptor { get; private set; }
            public IContainer Container { get { return null; } }
            public object Instance { get { return null; } }
            public void OnComponentChanged() { }
            public bool OnComponentChanging() { return true; }
            /// <summary>
            /// Answers only a request for IWindowsFormsEditorService, with itself; every other
            /// service request gets null.
            /// </summary>
            public object GetService(Type serviceType) { return serviceType == typeof(IWindowsFormsEditorService) ? this : null; }
            public void CloseDropDown() { }
            public void DropDownControl(Control control) { }
            /// <summary>
            /// Reports OK for any dialog without showing it, and DropDownControl shows nothing, so
            /// an editor runs through with no user.
            /// </summary>
            public DialogResult ShowDialog(Form dialog) { return DialogResult.OK; }
        }

        // The parameters' grid lists the rows by their "order" (then name), shows decimals at the row's scale and writes
        // edits into the row.
        [Fact]
        public void GridListsParametersByOrderAndWritesDecimalsToTheirRows()
        {
            var table = new DataTable();
            foreach (var column in new[] { "Type", "name", "category", "description", "dict_code", "value", "order", "scale", "param_link", "readonly" })
                table.Columns.Add(column);
            table.Columns.Add("dict_link", typeof(int));
            table.Columns.Add("is_historical", typeof(int));
            // All columns are strings except dict_link and is_historical. Rate gets value "2",
            // order "2" and scale "3"; Base and Amount share order "1" and have no scale, and only
            // Amount has a dict_link, 4.
            table.Rows.Add("numeric", "Rate", "Main", "", "", "2", "2", "3", "7", "0", null, 0);
            table.Rows.Add("numeric", "Base", "Main", "", "", "5", "1", "", "8", "0", null, 0);
            table.Rows.Add("numeric", "Amount", "Main", "", "", "1", "1", "", "9", "0", 4, 0);

            var bag = new SmuSortablePropertyBag();
            foreach (DataRow row in table.Rows)
            {
                var discr = new SmuObjDiscr(row);
                // Each row becomes a decimal property whose name, category and description come
                // from its SmuObjDiscr, converted by SmuDecimalTypeConverter, with the SmuObjDiscr
                // kept in Property for the handlers below.
                bag.Properties.Add(new PropertySpec(discr.Name, typeof(decimal), discr.Category, discr.Discription, null)
                    { Property = discr, ConverterTypeName = typeof(SmuDecimalTypeConverter).AssemblyQualifiedName });
            }
            // The bag stores no values itself: reads and writes go through the SmuObjDiscr, which
            // is why the last assert can read the written value from table.Rows[0].
            bag.GetValue += (s, e) => e.Value = ((SmuObjDiscr)e.Property.Property).Value;
            bag.SetValue += (s, e) => ((SmuObjDiscr)e.Property.Property).Value = e.Value;

            // Asks the bag's type converter for the browsable properties, the way a property grid
            // lists them; the asserted order is the one this call returns.
            var props = TypeDescriptor.GetConverter(bag).GetProperties(null, bag, new Attribute[] { BrowsableAttribute.Yes });
            // Amount and Base both have order 1 and sort by name; Rate has order 2 and comes last.
            Assert.Equal(new[] { "Amount", "Base", "Rate" }, props.Cast<PropertyDescriptor>().Select(p => p.Name));
            // props[0] is Amount, the only row with a dict_link, and its ObjDict equals that link.
            Assert.Equal(4, ((SmuObjDiscr)((PropertySpecDescriptor)props[0]).Item.Property).ObjDict);

            var rate = props["Rate"];
            // Taken from the current culture, so the expected strings hold whatever culture the
            // tests run under.
            var separator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            // Rate's value "2" at scale 3 is shown with three decimals.
            Assert.Equal("2" + separator + "000", rate.Converter.ConvertTo(new Context(rate), CultureInfo.CurrentCulture, rate.GetValue(bag), typeof(string)));
            // The text separates thousands with a space; the converter turns it into 1234.5, and
            // SetValue writes that to the Rate row through the handler above.
            rate.SetValue(bag, rate.Converter.ConvertFrom(new Context(rate), CultureInfo.CurrentCulture, "1 234" + separator + "5"));
            // The row holds the value as a string in the current culture's format, so it is parsed
            // back before comparing.
            Assert.Equal(1234.5m, decimal.Parse((string)table.Rows[0]["value"], CultureInfo.CurrentCulture));
        }

        // The minus sign is no digit: at scale 18 a negative number may still have two integer digits.
        [Fact]
        public void DecimalConverterTakesANegativeNumberWithAllItsIntegerDigits()
        {
            var table = new DataTable();
            // There is no "order" column here; the single row has value "0" and scale "18".
            foreach (var column in new[] { "Type", "name", "category", "description", "dict_code", "value", "scale", "param_link", "readonly" })
                table.Columns.Add(column);
            table.Columns.Add("dict_link", typeof(int));
            table.Columns.Add("is_historical", typeof(int));
            table.Rows.Add("numeric", "Rate", "Main", "", "", "0", "18", "7", "0", null, 0);
            var bag = new SmuSortablePropertyBag();
            // The spec sets no ConverterTypeName, so the converter is built directly in the assert
            // below.
            bag.Properties.Add(new PropertySpec("Rate", typeof(decimal), "Main", null, null) { Property = new SmuObjDiscr(table.Rows[0]) });
            var rate = TypeDescriptor.GetProperties(bag)[0];

            // Besides the text, the converter's only input is Rate's descriptor, passed through
            // the context.
            Assert.Equal(-12m, new SmuDecimalTypeConverter().ConvertFrom(new Context(rate), CultureInfo.CurrentCulture, "-12"));
        }

        // A reference parameter's editor opens the picker macro on the row's dictionary, with the descriptor and the
        // document to write the choice back to.
        [Fact]
        public void ReferEditorOpensTheDictionaryOfTheParameter()
        {
            // Registers GetDictProp and HistOpen, so a macro that the editor starts runs one of
            // them and is stored in s_macro.
            TaskProvider.RegisterTasks(typeof(PropertyGridTests));
            var table = new DataTable();
            foreach (var column in new[] { "Type", "name", "category", "description", "dict_code", "param_code", "param_link", "readonly" })
                table.Columns.Add(column);
            table.Columns.Add("dict_link", typeof(int));
            table.Columns.Add("is_historical", typeof(int));
            // The refer row: dict_code "BANKS", param_code "P_BANK", param_link "3" and dict_link
            // 5.
            table.Rows.Add("refer", "Bank", "Main", "", "BANKS", "P_BANK", "3", "0", 5, 0);
            using (var view = new DocumentEditView())
            {
                // The outcome info and the view refer to each other. The bag's Tag carries the
                // outcome info to the editor, which passes it on as OutcomeInf.
                var outcomeInfo = new DocumentEditOutcomeInfo { Outcome = new DocumentEditOutcome(), View = view };
                view.OutcomeInfo = outcomeInfo;
                var bag = new SmuSortablePropertyBag { Tag = outcomeInfo };
                bag.Properties.Add(new PropertySpec("Bank", typeof(string), "Main", null, null) { Property = new SmuObjDiscr(table.Rows[0]) });
                var descriptor = TypeDescriptor.GetProperties(bag)[0];
                s_macro = null;

                // The editor hands back the value it was given unchanged; the descriptor and the
                // outcome info travel in the macro's arguments instead.
                Assert.Equal("old", new SmuReferEditor().EditValue(new Context(descriptor), new Context(descriptor), "old"));
                // cDict comes from the row's dict_code, and cPropCode from its param_code.
                Assert.Equal("BANKS", s_macro.TryGetStringArgument("cDict"));
                Assert.Equal("P_BANK", s_macro.TryGetStringArgument("cPropCode"));
                Assert.Same(descriptor, s_macro.TryGetArgument("propDesc"));
                Assert.Same(outcomeInfo, s_macro.TryGetArgument("OutcomeInf"));
                // The dictionary arguments are named after the property, "Bank", not after the
                // dictionary code.
                Assert.Equal("Bank", ((DictionaryArguments)s_macro.TryGetArgument(MacroSequenceArguments.SimpleDictionary)).DictionaryName);
            }
        }

        // A historical parameter's editor opens the history of the document's row (its "link") for that parameter.
        [Fact]
        public void HistEditorOpensTheHistoryOfTheParameterOfTheDocument()
        {
            TaskProvider.RegisterTasks(typeof(PropertyGridTests));
            var table = new DataTable();
            foreach (var column in new[] { "Type", "name", "category", "description", "dict_code", "param_link", "readonly" })
                table.Columns.Add(column);
            table.Columns.Add("dict_link", typeof(int));
            table.Columns.Add("is_historical", typeof(int));
            // The historical row: is_historical is 1, param_link is "3", and there is no
            // dict_link.
            table.Rows.Add("numeric", "Rate", "Main", "", "", "3", "0", null, 1);
            var data = new DataSet();
            data.Tables.Add("doc").Columns.Add("link", typeof(int));
            // The document's data holds one row, whose link is 12.
            data.Tables[0].Rows.Add(12);
            var outcomeInfo = new DocumentEditOutcomeInfo { Outcome = new DocumentEditOutcome { Data = data },
                DocumentSchema = new Allabex.Meta.DomainObjects.DocumentSchemaOutcome2 { ObjectCode = "MSU_OBJC", ControlSchemas = new Allabex.Meta.DomainObjects.ControlSchemasDictionary() } };
            var bag = new SmuSortablePropertyBag { Tag = outcomeInfo };
            bag.Properties.Add(new PropertySpec("Rate", typeof(string), "Main", null, null) { Property = new SmuObjDiscr(table.Rows[0]) });
            var descriptor = TypeDescriptor.GetProperties(bag)[0];
            s_macro = null;

            // As with the refer editor, the value comes back unchanged.
            Assert.Equal("old", new SmuHistTypeEditor().EditValue(new Context(descriptor), new Context(descriptor), "old"));
            // The history object's code is the document's object code with "_PR_HIST" appended, so
            // "MSU_OBJC" gives "MSU_OBJC_PR_HIST".
            Assert.Equal("MSU_OBJC_PR_HIST", s_macro.TryGetStringArgument("cObjCode"));
            Assert.Equal("MSU_OBJC", s_macro.TryGetStringArgument("cDocCode"));
            // The values are the document row's link, 12, then the row's param_link "3" as the
            // integer 3; a string "3" would fail this element-wise equality.
            Assert.Equal(new object[] { 12, 3 }, (object[])s_macro.TryGetArgument("ParamValues"));
            Assert.Same(outcomeInfo, s_macro.TryGetArgument("PropGridOutcomeInfo"));
        }
    }
}
