using Allabex.Budget.DomainModels;
using Allabex.Budget.DomainModels.AdministratorD;
using Allabex.Budget.DomainObjects;
using Allabex.Budget.DomainObjects.Adapters;
using Allabex.Budget.DomainObjects.Adapters.MacroAdapters;
using Autofac;

namespace Allabex.Budget.Autofac
{
    /// <summary>
    /// The budget domain: its adapters and models.
    /// </summary>
    public class BudgetModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterType<BudgetsAdapter>();
            builder.RegisterType<BudgetHierarchyAdapter>();
            builder.RegisterType<BudgetAccountAdapter>();
            builder.RegisterType<DepartmentsAdapter>();
            builder.RegisterType<AccStateMoveCtrlAdapter>();
            builder.RegisterType<AccStateMoveAdapter2>();
            builder.RegisterType<GeneralViewAdapter>();
            builder.RegisterType<AccStateSchemaAdapter>();
            builder.RegisterType<DictionaryKBKAdapter>();
            builder.RegisterType<ChangeDocNumberAdapter>();
            builder.RegisterType<DocumentTemplateEditAdapter>();
            builder.RegisterType<LockedDayAdapter>();
            builder.RegisterType<LockedDayDetalizationSettingsAdapter>();
            builder.RegisterType<DataPrimitivesAdapter>();
            builder.RegisterType<UserCorrSelectionsAdapter>();
            builder.RegisterType<CorrSelectionsAdapter>();
            builder.RegisterType<RBSaccountAdapter>();
            builder.RegisterType<BaccountAdapter>();
            builder.RegisterType<SetAddAttrAdapter>();
            builder.RegisterType<PrimaryImageAdapter>();
            builder.RegisterType<DispenseEditSchemaAdapter>();
            builder.RegisterType<DocExttraAttrAdapter>();
            builder.RegisterType<AdditionalPropsAdapter>();
            builder.RegisterType<LevelIsolationSettingsAdapter>();
            builder.RegisterType<FondsAdapter>();
            builder.RegisterType<BankruptcyAdapter>();
            builder.RegisterType<GeneralAutomatCtrlSaveAdapter>();
            builder.RegisterType<AccStateAdapter>();
            builder.RegisterType<AccStateEditAdapter>();
            builder.RegisterType<CalculateAccStateAdapter>();
            builder.RegisterType<OperationTreeAdapter>();

            builder.RegisterType<FondsModel>();
            builder.RegisterType<LevelIsolationSettingsModel>();
            builder.RegisterType<BankruptcyModel>();
            builder.RegisterType<BankruptcyJobSettingsModel>();
        }
    }
}
