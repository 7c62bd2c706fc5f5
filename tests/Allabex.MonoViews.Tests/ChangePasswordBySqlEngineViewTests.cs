using System.Reflection;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.Core.MonoViews.UI.Password;
using Xunit;

namespace Allabex.MonoViews.Tests
{
    // 065's password change dialogs: a change the subscriber turns down at once.
    public class ChangePasswordBySqlEngineViewTests
    {
        private static T Field<T>(object view, string name)
        {
            return (T)view.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view);
        }

        // A subscriber that calls Abort inside its handler leaves the fields and OK editable again and the
        // progress hidden, in both password dialogs.
        [Fact]
        public void AbortFromTheHandlerLeavesTheDialogEditable()
        {
            Application.Init();
            var sqlView = new ChangePasswordBySqlEngineView();
            sqlView.PasswordChanging += (s, e) => sqlView.Abort();
            var view = new ChangePasswordView();
            view.PasswordChanging += (s, e) => view.Abort();

            foreach (MonoForm form in new MonoForm[] { sqlView, view })
            {
                Field<MonoTextEditor>(form, "utePasswordNew").Text = "secret";
                Field<MonoTextEditor>(form, "utePasswordNew2").Text = "secret";
                Field<MonoButton>(form, "btnOK").PerformClick();

                Assert.True(Field<MonoTextEditor>(form, "utePasswordNew").Enabled);
                Assert.True(Field<MonoTextEditor>(form, "utePasswordNew2").Enabled);
                Assert.True(Field<MonoButton>(form, "btnOK").Enabled);
                Assert.False(Field<MonoPictureBox>(form, "picProgress").Visible);
            }
        }
    }
}
