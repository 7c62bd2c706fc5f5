/*
 * Changes the current user's password inside a background command, then resets and rebuilds the
 * user's links to external databases. Failures are shown through SaveAndShowSvodError.
 */
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Presenters;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels;
using Allabex.Svod.Utils;
using Allabex.Core.Multithreading;
using Allabex.Svod.DomainModels.Admin;


namespace Allabex.Svod.DomainPresenters.Presenters
{
    /// <summary>
    /// Смена пароля пользователя
    /// </summary>
    public class SvodChangePasswordPresenter : ChangePasswordPresenter
    {
        /// <summary>
        /// Изменить пароль пользователя в базе
        /// </summary>
        public override void ChangePassword()
        {
            BeginBackgroundCommandWithOutAsync("Смена пароля...", (IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                                                {
                                                    result = null;
                                                    // The stored password is updated only when
                                                    // EqualsPasswords returns false. The reset of
                                                    // external links below runs either way.
                                                    if (!base.ChangePasswordModel.EqualsPasswords())
                                                    {
                                                        base.ChangePasswordModel.UpdateUserPassword();
                                                    }
                                                    var model = SimpleModelProvider.ResolveModel<SvodAuthenticationModel>(DataSource);
                                                    var info = SvodApplication.CurrentUser;
                                                    // The links are replaced by an empty dictionary and
                                                    // the info is assigned back to CurrentUser before
                                                    // InitExternalDataSources runs. That way the
                                                    // authentication model rebuilds the links from
                                                    // scratch, under the data source this presenter was
                                                    // resolved with.
                                                    info.UserLinksInExternalDataBases = new SerializableDictionary<int, int>();
                                                    SvodApplication.CurrentUser = info;
                                                    model.InitExternalDataSources(bgHandler);
                                                    return true;
                                                })
                .OnFailed((s2, e2) =>
                    {
                        DomainModels.Tasks.Tasks.SaveAndShowSvodError("Ошибка при смене пароля", e2);
                    });
        }
    }
}
