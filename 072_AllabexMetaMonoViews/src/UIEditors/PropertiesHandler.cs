/*
 * Assigns an editor and, for some types, a type converter to each settings property based on its
 * DataType string. The static constructor registers the EDS sub-automat with AutomatPresenter
 * once, before the class is first used.
 */
namespace Allabex.Meta.MonoViews.UIEditors
{
    using Allabex.Core.DomainObjects.OutcomeIdentifiers;
    using Allabex.Core.DomainObjects.Settings;
    using Allabex.Core.MonoViews.UIEditors;
    using Allabex.Core.Utils.TypeConverters;
    using Allabex.Meta.DomainControllers.Presenters;
    using System;
    using System.Collections.Generic;

    public class PropertiesHandler : IPropertiesHandler
    {
        private static Dictionary<string, int> me;

        public PropertiesHandler()
        {
        }

        static PropertiesHandler()
        {
            AutomatPresenter.RegisterSubAutomat<AutomatEDSDesc, AutomatEDSPresenter>();
        }

        /// <summary>
        /// Numeric, date and MCASE types get their editor and return at once. VARCHAR, DIRPATH, the
        /// refer types and unknown types go on to the AUTOMAT_ check. The refer types get
        /// ReferTypeConverter, ReferEditor2 and Check set to false before that check.
        /// </summary>
        public virtual void Handle(ObjProperty property)
        {
            string dataType = property.DataType;
            switch (dataType)
            {
                case "INT":
                case "NUMERIC":
                case "SMALLINT":
                    property.EditorTypeName = typeof(NumericEditor).AssemblyQualifiedName;
                    return;
                case "VARCHAR":
                    break;
                case "DATETIME":
                    property.EditorTypeName = typeof(DateTimeEditor).AssemblyQualifiedName;
                    return;
                case "MCASE":
                    property.EditorTypeName = typeof(MCaseDropDownEditor).AssemblyQualifiedName;
                    return;
                case "DIRPATH":
                    break;
                case "REFER":
                case "SINGLE_REFER":
                case "REFER_02":
                case "REFER_01":
                    property.TypeName = typeof(ReferTypeConverter).AssemblyQualifiedName;
                    property.EditorTypeName = typeof(ReferEditor2).AssemblyQualifiedName;
                    property.Check = false;
                    break;
                default:
                    break;
            }
            // The prefix test ignores case, so "automat_x" matches too; such properties use
            // AutomatEditor and have Check set to false.
            if (property.DataType.StartsWith("AUTOMAT_", StringComparison.OrdinalIgnoreCase))
            {
                property.TypeName = typeof(ReferTypeConverter).AssemblyQualifiedName;
                property.EditorTypeName = typeof(AutomatEditor).AssemblyQualifiedName;
                property.Check = false;
            }
        }
    }
}
