/*
 * Presenter for editing requests over an EditRequestModel: it handles the view's UI events,
 * opening the user editor for an existing request on EDIT and answering NEW with a message box,
 * whose text says requests arise automatically when a changed object is saved.
 */
using Allabex.Core.Utils;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainControllers.Models;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels;
using Allabex.Svod.Views.UI;
using Allabex.Svod.DomainObjects.ModelIdentifiers.User;
using Allabex.Svod.DomainPresenters.Presenters.User;
using Allabex.Svod.DomainPresenters.Presenters.Admin;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Admin;

namespace Allabex.Svod.DomainPresenters.Presenters
{
    /// <summary>
    /// Представляет решение для домена Заявка.
    /// </summary>
    [KnownViewType(typeof(IEditRequestView))]
    public class EditRequestPresenter :
        BaseSvodSimplePresenter<IEditRequestView, EditRequestModel>
    {
        /// <summary>
        /// Создание представления для домена с переданной моделью.
        /// </summary>
        /// <param name="model">Модель для представления.</param>
        public EditRequestPresenter(EditRequestModel model)
            : base(model)
        {
        }

        protected override void DefaultViewUICallHandler(object sender, ViewEventArgs2 e)
        {
            // Events other than EDIT and NEW are ignored, and the base handler is not called.
            switch (e.Event)
            {
                case "EDIT":
                    // EDIT expects ViewEventArgs<object[]> whose Data holds the user link at index
                    // 0 and the request link at index 1, both boxed ints; any other shape makes
                    // the casts throw. The user presenter is resolved on the model's data source
                    // and opened.
                    DomainProvider.ResolvePresenter<UserPresenter2>(
                        SimpleModel.DataSource,
                        new UserIdentifier { UserLink = (int)((ViewEventArgs<object[]>)e).Data[0], RequestLink = (int)((ViewEventArgs<object[]>)e).Data[1] } //Идентификатор
                            ).BeginOpen();
                    break;
                case "NEW":
                    // With any data items the box reports that the request could not be copied; an
                    // empty array shows an info box instead.
                    if (((ViewEventArgs<object[]>)e).Data.Length > 0)
                    {
                        ChooseBox.Show("Не удалось копировать заявку");
                    }
                    else
                    {
                        ChooseBox.Show("Чтобы создать заявку, измените нужный вам объект и сохраните изменения," +
                            "\nЗаявка создается автоматически.", "Создание заявки", ChooseBoxButtons.OK, ChooseIcons.Info);
                    }
                    break;
            }
        }

    }
}
