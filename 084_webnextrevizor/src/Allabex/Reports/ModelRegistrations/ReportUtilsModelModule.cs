using Allabex.Core.DomainModels.Abstract;
using Allabex.Reports.DomainObjects;
using Autofac;

namespace Allabex.Reports.ModelRegistrations
{
    /// <summary>
    /// The models of the report utilities (the classes of the reports assembly that are models),
    /// each made new when asked for.
    /// </summary>
    public class ReportUtilsModelModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterAssemblyTypes(typeof(ReportOutcome).Assembly)
                .Where(type => typeof(BaseModel).IsAssignableFrom(type) && !type.IsAbstract)
                .AsSelf();
        }
    }
}
