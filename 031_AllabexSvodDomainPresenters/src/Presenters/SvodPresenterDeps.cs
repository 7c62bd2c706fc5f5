/*
 * Bundles every dependency a Svod presenter needs into one record, so each presenter constructor
 * takes a single argument. The first four values go on to AsyncPresenterDeps. The rest are the
 * loaders, runners, task provider, user accessor and environment that the Svod layer adds. TView
 * must be a view and TModel an asynchronous model.
 */
using Allabex.Core;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Tasks;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Options;
using Allabex.Svod.DomainPresenters.Presenters.Admin;
using Allabex.Svod.DomainPresenters.Presenters.Options;
using Allabex.Svod.Utils;
using Allabex.Core.DomainControllers.Tasks;

namespace Allabex.Svod.DomainPresenters.Presenters;

/// <summary>
/// Each positional parameter becomes an init-only property, and two instances are equal only when
/// all twelve values are equal. Adding a dependency changes the constructor that every caller must
/// use.
/// </summary>
public record SvodPresenterDeps<TView, TModel>(
	TView View,
	IPresenterOpener PresenterOpener,
	TModel Model,
	IPresenterExtender PresenterExtender,
	LoadDataProxy LoadDataProxy,
	OptionsLoader OptionsLoader,
	DesktopOpenTask DesktopOpenTask,
	UiDataRunner<SvodOptionsPresenter> SvodOptionsPresenterRunner,
	UiDataRunner<SvodMonitorPresenter> SvodMonitorPresenterRunner,
	TaskProvider TaskProvider,
	ISvodUserAccessor SvodUserAccessor,
	IAppEnvironment AppEnvironment
) : AsyncPresenterDeps<TView, TModel>(View, PresenterOpener, Model, PresenterExtender)
	where TView : IView
	where TModel : IAsyncModel;
