using System.Collections.Generic;
using System.Linq;
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.ReportCalculations;
using Allabex.Svod.Utils.Enums;
using Allabex.Svod.Utils.Structures.Report.SavedForm;

namespace Allabex.Svod.DomainModels.Report.ReportCalculations
{
    /// <summary>
    /// The model of the settings of a calculation over saved forms (a check of the control sums, an
    /// autofill, a consolidation): what they were opened for and the value they select, the context of
    /// the calculation (under CONTEXT). With <see cref="AutoSelect"/> the value is selected without
    /// showing the settings.
    /// </summary>
    public class ReportCalculationsSettingsModel : BaseDictionaryModel
    {
        /// <summary>The key of the context in the selected value.</summary>
        private const string CONTEXT = "CONTEXT";

        public ReportCalculationsSettingsModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }

        /// <summary>What the settings were opened for.</summary>
        public new ReportCalculationsSettingsIdentifier OutcomeIdentifier => ((BaseModel)this).Identifier as ReportCalculationsSettingsIdentifier;

        /// <summary>Select the value without showing the settings.</summary>
        public bool AutoSelect { get; set; }

        /// <summary>The selection the value goes back to.</summary>
        public BaseSelectModifyingContext SelectModifyingContext { get; set; }

        /// <summary>
        /// The selected value: the context of the calculation of the action of the identifier over its
        /// saved forms (an autofill, a consolidation, else a check of the control sums in its mode).
        /// </summary>
        public DictionaryList BuildSelectedValues()
        {
            var identifier = OutcomeIdentifier;
            var savedForms = identifier?.SavedForms == null
                ? new List<SavedFormCheckKSInfo>()
                : identifier.SavedForms.Select(sf => sf as SavedFormCheckKSInfo ?? new SavedFormCheckKSInfo(sf)).ToList();
            object context;
            switch (identifier?.ActionType ?? ActionType.None)
            {
                case ActionType.Autofill:
                case ActionType.AUTOFILL:
                    context = new SavedFormAutoFillContext { SavedForms = savedForms };
                    break;
                case ActionType.Consolidation:
                    context = new SavedFormConsolidationContext { SavedForms = savedForms };
                    break;
                case ActionType.CHECK:
                case ActionType.CheckKS:
                case ActionType.CheckKs:
                case ActionType.CheckKsInside:
                case ActionType.CheckMDKS:
                case ActionType.CheckLimit:
                case ActionType.CHECK_DOCUMENT_INSIDE_KS:
                case ActionType.CHECK_INTERDOCUMENT_KS:
                    context = new SavedFormCheckKSContext { SavedForms = savedForms, CheckMode = identifier.CheckKSMode };
                    break;
                default:
                    throw new System.NotSupportedException(string.Format("Что выбирают настройки действия {0}, не показывает ни один файл", identifier?.ActionType));
            }
            return new DictionaryList { new Dictionary<string, object> { { CONTEXT, context } } };
        }
    }
}
