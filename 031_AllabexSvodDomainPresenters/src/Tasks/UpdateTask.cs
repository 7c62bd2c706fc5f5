/*
 * Opens the Svod update presenter in administrator mode for a data source. The current user is
 * fetched first because the frame title includes the user's region code. The title also shows the
 * database name and the project class database version. The layout depends on the identifier: a
 * single panel when it names no directory, a horizontal stack otherwise. Building and showing the
 * view is left to the UI data runner.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.Tasks;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainModels.Storage;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Svod.DomainPresenters.Presenters.AppUpdate;
using Allabex.Svod.DomainObjects.ModelIdentifiers.AppUpdate;
using Allabex.Core;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Utils;

namespace Allabex.Svod.DomainPresenters.Tasks;

public class UpdateTask : IHaveTasks
{
    private UiDataRunner<SvodAdmUpdatePresenter> svodAdmUpdatePresenterRunner;
    private IComplexContextAccessor complexContextAccessor;
    private ISvodUserAccessor svodUserAccessor;

    public UpdateTask(UiDataRunner<SvodAdmUpdatePresenter> svodAdmUpdatePresenterRunner,
        IComplexContextAccessor complexContextAccessor, ISvodUserAccessor svodUserAccessor)
    {
        this.svodAdmUpdatePresenterRunner = svodAdmUpdatePresenterRunner;
        this.complexContextAccessor = complexContextAccessor;
        this.svodUserAccessor = svodUserAccessor;
    }

    public async Task StartSvodAdminUpdateAsync(DataSource dataSource, SvodUpdaterIdentifier identifier, CancellationToken cancellationToken = default)
    {
        var user = await svodUserAccessor.GetCurrentUserAsync(cancellationToken);

        var viewContextOverride = new ViewContextOverride
        {
            FrameInfo = new Core.Views.Abstract.Frame.FrameInfo.FrameInfo
            {
                Text = $"Обновление: [РЕЖИМ АДМИНИСТРАТОРА] [{SvodUpdaterUtils.DataBase(dataSource)},{complexContextAccessor.ComplexContext.ProjectClass.DbVersion},{user.RegionCode}]",
                Icon = Allabex.Svod.Utils.Utils.ResImageLoader.LoadImage("update")
            }
        };
        // Both null and empty Directory select SinglePanel.
        var frameType = string.IsNullOrEmpty(identifier.Directory) ? FrameType.SinglePanel : FrameType.HorizontalStack;

        await svodAdmUpdatePresenterRunner.OpenAndBuildAsync(dataSource, outcomeIdentifier: identifier,
            frameType: frameType, viewContextOverride: viewContextOverride, cancellationToken: cancellationToken);
    }
}
