/*
 * Tests three login pieces without any window. One is the authorizer, which asks a login presenter
 * until it succeeds and then keeps the result in the application context. Another is the offline
 * user list, which keeps one entry per name across a save and load. The last is the check that
 * decides whether an exception's own text is shown. Tests that touch shared state, such as the
 * current context or the users file, restore it in finally.
 */
using System;
using System.IO;
using Allabex.Core;
using Allabex.Core.DomainControllers;
using Allabex.Core.DomainObjects.LocalItems;
using Allabex.Core.Exceptions;
using Xunit;

namespace Allabex.MonoViews.Tests
{
    public class LoginTests
    {
        /// <summary>
        /// One object serves as both resolver and presenter; Shown counts Login calls, so the test
        /// can prove the screen is skipped once authenticated.
        /// </summary>
        private class LoginApplication : ICanResolveLoginPresenter, ILoginPresenter
        {
            public bool Answer;
            public int Shown;

            public object AppUpdateProxy { get; set; }

            public ILoginPresenter ResolveLoginPresenter() { return this; }

            public bool Login()
            {
                Shown++;
                return Answer;
            }
        }

        // MonoApplicationWithLogin's step: the login screen decides whether the user is in; once in,
        // the screen is not shown again.
        [Fact]
        public void LoginScreenDecidesAuthenticationOnce()
        {
            var previous = ApplicationContext.Current;
            ApplicationContext.Current = new ProbeContext();
            try
            {
                var application = new LoginApplication();
                // Answer is still false, so this call must leave the context unauthenticated.
                PresentableAuthorizer.AuthenticateInView(application);
                Assert.False(((ApplicationContextState)ApplicationContext.Current).IsAuthenticated);

                application.Answer = true;
                PresentableAuthorizer.AuthenticateInView(application);
                PresentableAuthorizer.AuthenticateInView(application);

                Assert.True(((ApplicationContextState)ApplicationContext.Current).IsAuthenticated);
                // Two, not three: the failed first call and the successful second; the third finds
                // the context already authenticated.
                Assert.Equal(2, application.Shown);
            }
            finally
            {
                ApplicationContext.Current = previous;
            }
        }

        // The users remembered for offline login: the latest first, one entry per name, kept in the
        // application's data folder.
        [Fact]
        public void LocalUsersKeepTheLatestLoginPerUser()
        {
            var users = new LocalUsers();
            var file = Path.Combine(Core.Utils.PathHelper.ApplicationDataPath, "LocalUsers.xml");
            // Any existing users file is backed up as bytes, so finally can restore it exactly, or
            // delete it when there was none.
            var saved = File.Exists(file) ? File.ReadAllBytes(file) : null;
            try
            {
                users.AddItem(new LocalUser { Name = "ivanov", Password = "1" });
                users.AddItem(new LocalUser { Name = "petrov", Password = "2" });
                // A second entry under the same name replaces the first: the loaded list has two
                // names, and the first holds the later password, 3.
                users.AddItem(new LocalUser { Name = "ivanov", Password = "3" });
                users.Save();

                var loaded = (LocalUsers)new LocalUsers().Load();

                Assert.Equal(new[] { "ivanov", "petrov" }, loaded.GetItemsNames());
                Assert.Equal("3", loaded.GetItem("ivanov").Password);
                Assert.True(loaded.Clear());
                Assert.Empty(((LocalUsers)new LocalUsers().Load()).GetItemsNames());
            }
            finally
            {
                if (saved == null)
                    File.Delete(file);
                else
                    File.WriteAllBytes(file, saved);
            }
        }

        // What an error box shows: a soft exception or a message typed by its prefix is informative
        // (its own text only); any other error is not.
        [Theory]
        [InlineData("soft", true, ExceptionType.Soft, "Нет доступа")]
        [InlineData("prefix", true, ExceptionType.Critical, "Сервер остановлен")]
        [InlineData("plain", false, ExceptionType.Error, null)]
        public void InformativeExceptions(string kind, bool informative, ExceptionType expectedType, string expectedMessage)
        {
            // Builds the error by kind: a soft exception wrapped as the inner one, a message
            // starting with the prefix text, or a plain message.
            Exception error = kind == "soft"
                ? new InvalidOperationException("outer", new SoftException("Нет доступа"))
                : kind == "prefix" ? new Exception("Критическая ошибка Сервер остановлен") : new Exception("Сбой");
            var type = ExceptionType.Error;
            string message = null;

            // Type and message start as Error and null; the plain case must leave both untouched.
            Assert.Equal(informative, error.IsInformativeException(ref type, ref message));
            Assert.Equal(expectedType, type);
            Assert.Equal(expectedMessage, message);
        }
    }
}
