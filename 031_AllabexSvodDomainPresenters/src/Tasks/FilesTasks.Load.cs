using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.Utils;
using Allabex.Svod.DomainModels.Admin;
using Allabex.Svod.Utils;
using Allabex.Svod.Views.UI.Abstract;

namespace Allabex.Svod.DomainPresenters.Tasks
{
    /// <summary>
    /// The loading of files from the database to the client, as the presenters of the async generation run it (the
    /// instance the container gives them, over its <see cref="SvodFileLoader"/>); it does what
    /// BaseSvodPresenterUtils.LoadFile does for the older presenters.
    /// </summary>
    public partial class FilesTasks
    {
        private readonly SvodFileLoader m_svodFileLoader;

        public FilesTasks(SvodFileLoader svodFileLoader)
        {
            m_svodFileLoader = svodFileLoader;
        }

        /// <summary>
        /// Loads the files <paramref name="args"/> and saves each where its arguments say; one file is then opened in the
        /// presenter's view, several are told saved. No files: the user is told none were given.
        /// </summary>
        public async Task LoadFileAsync(IPresenter presenter, List<SvodLoadFileArguments> args, CancellationToken cancellationToken)
        {
            if (args == null || !args.Any())
            {
                ChooseBox.Show("Не указаны файлы для загрузки", "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Information);
                return;
            }
            foreach (var arg in args)
                await m_svodFileLoader.LoadAndSaveFileAsync(presenter.DataSource, arg, cancellationToken);
            if (args.Count > 1)
            {
                ChooseBox.Show("Файлы успешно сохранены", "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Information);
                return;
            }
            var view = presenter.View as IBaseSvodView;
            if (view != null && (SvodApplication.IsWebClient || File.Exists(args.First().PathToSave)))
                view.OpenUserFile(args.First().PathToSave);
            else
                ChooseBox.Show(string.Format("Не удалось загрузить файл '{0}'", args.First().FileName), "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Error);
        }
    }
}
