using Allabex.WebNext.Budget.Providers;
using Autofac;

namespace Allabex.WebNext.Budget;

/// <summary>
/// The budget module of the web host: the providers its controllers work through.
/// </summary>
public class WebBudgetModule : Module
{
    protected override void Load(ContainerBuilder builder)
    {
        builder.RegisterType<DispenseProvider>().As<IDispenseProvider>();
    }
}
