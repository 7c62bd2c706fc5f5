using Allabex.Svod.DomainObjects.ModelIdentifiers.News;
using Allabex.Svod.DomainPresenters.Presenters;
using Allabex.Svod.DomainPresenters.Tasks;
using Allabex.Svod.Utils;
using Xunit;

namespace Allabex.Svod.Tests
{
    /// <summary>Jobs of 031: the check of the news when the application starts.</summary>
    [Collection("ChooseBox")]
    public class CheckNewsAtStartTests(SvodDatabase db) : SvodScreens(db, keepsOpened: true)
    {
        [Fact]
        public async Task CheckNewsAtStart_OpensTheNewsOfTheUserWhenHeHasCurrentOnes()
        {
            await LoadAsync("wiki_news_notice.sql", "news_check.sql");
            // the user of the connection (link 0); a timed check turned off, so the start leaves the scheduler alone
            await m_db.ExecuteAsync(@"delete from dbo.news; insert into dbo.news (link, title, date_end, is_operative) values (962, 'Сроки сдачи', null, false);
                insert into dbo.news_user (link_news, link_user) values (962, 0); select dbo.set_val('NEWS_CHECK_INTERVAL', 'CHAR_VALUE', '0')");
            SynchronizationContext.SetSynchronizationContext(null);
            Allabex.Core.ApplicationContext.Current = new ClientContext();
            SvodApplication.CurrentUser = new SvodCurrentUser { OriginalDataSource = m_db.DataSource };

            NewsTask.CheckNewsAtStart(new[] { m_db.DataSource });

            var news = Assert.IsType<NewsPresenter>(Assert.Single(m_opened));
            Assert.False(((NewsIdentifier)news.Identifier).CheckOperative);
            Assert.Empty(m_box.Shown);
        }
    }
}
