/*
 * Runs the FindSignFiles scheduler task against rows of dbo.r_eds_sign and a per-year index file
 * under D:\SigFiles\. It then checks which .sig paths the task wrote into each row's
 * sig_file_path. Rows are matched to index lines by a form link, taken from the text file name
 * when a link stands before the OKUD code and from the row itself otherwise. The index folder is
 * made before each run and deleted in a finally block.
 */
using Allabex.Core.DomainModels.TaskScheduler;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Scheduler;
using Allabex.Svod.DomainPresenters.Tasks;
using Allabex.TaskSchedulerService.Common;
using Npgsql;
using Xunit;

namespace Allabex.Svod.Tests
{
    public class SignFilesJobTests : IClassFixture<SvodDatabase>
    {
        readonly SvodDatabase m_db;

        public SignFilesJobTests(SvodDatabase db) => m_db = db;

        [Fact]
        public async Task FindSignFiles_GivesEachLostSignatureTheFilesOfItsFormFromTheIndexOfItsYear()
        {
            await m_db.ExecuteAsync(await File.ReadAllTextAsync(Path.Combine(AppContext.BaseDirectory, "eds_sign_lost.sql")));
            // 1: the form is in the name of the text file; 2: taken from the name, before the OKUD code; 3: no index of its year
            await m_db.ExecuteAsync(@"insert into dbo.r_eds_sign values (1, 17, '1901-03-01', 'x\1901\f_17_a.txt', null),
                (2, 18, '1901-05-01', 'x\1901\r_42_0503117_rep.txt', null), (3, 19, '1902-01-01', 'x\1902\f_19_a.txt', null)");
            // the job's folder D:\SigFiles\ is a relative one off Windows
            const string root = @"D:\SigFiles\";
            Directory.CreateDirectory(Path.Combine(root, "1901"));
            // Index lines for 1901: a_17 matches row 1, b_42 and c_42 both match row 2, and d_99
            // matches no row.
            File.WriteAllLines(Path.Combine(root, "1901", "1901.txt"), new[] { @"s\a_17_1.sig", @"s\b_42_1.sig", @"s\c_42_2.sig", @"s\d_99_1.sig" });
            try
            {
                Assert.True(new SchedulerTaskTypesProvider().TryGetTaskType("FindSignFiles", out var type));
                var deps = new SvodSchedulerTaskDeps<TaskSchedulerServiceSettings>(new TaskSchedulerServiceSettings(), null, m_db.DataSource, null);
                // The task's constructor takes the dependencies and a LoadDataProxy.
                await ((SvodSchedulerTask<TaskSchedulerServiceSettings>)Activator.CreateInstance(type, deps, new LoadDataProxy())).RunAsync(CancellationToken.None);
            }
            finally
            {
                // Removes the folder even when the task throws.
                Directory.Delete(root, true);
            }

            var c = m_db.DataSource.ConnectionSettings;
            // The result is read over a separate connection built from the data source's settings,
            // with pooling off.
            await using var connection = new NpgsqlConnection($"Host={c.Server};Username={c.UserName};Password={c.Password};Database={c.DataBase};Pooling=false");
            await connection.OpenAsync();
            // A null path reads as "-", so row 3, which has no index for its year, shows as "-".
            await using var command = new NpgsqlCommand("select coalesce(sig_file_path, '-') from dbo.r_eds_sign order by link_sign", connection);
            var paths = new List<string>();
            await using (var reader = await command.ExecuteReaderAsync())
                while (await reader.ReadAsync())
                    paths.Add(reader.GetString(0));
            // Several matching files for one row are joined with ";" into a single value.
            Assert.Equal(new[] { @"s\a_17_1.sig", @"s\b_42_1.sig;s\c_42_2.sig", "-" }, paths);
        }

        [Fact]
        public async Task FindSignFiles_KeepsTheLinkOfTheSavedFormWhenTheNameOfItsTextFileStartsWithTheOkudCode()
        {
            await m_db.ExecuteAsync(await File.ReadAllTextAsync(Path.Combine(AppContext.BaseDirectory, "eds_sign_lost.sql")));
            // the name holds no link of a saved form before the OKUD code
            await m_db.ExecuteAsync(@"delete from dbo.r_eds_sign; insert into dbo.r_eds_sign values (4, 20, '1901-07-01', 'x\1901\0503117_rep.txt', null)");
            const string root = @"D:\SigFiles\";
            Directory.CreateDirectory(Path.Combine(root, "1901"));
            // f_43_0503117_1 carries the OKUD code but link 43, so it is not taken. e_20_1 matches
            // the row's own form 20.
            File.WriteAllLines(Path.Combine(root, "1901", "1901.txt"), new[] { @"s\e_20_1.sig", @"s\f_43_0503117_1.sig" });
            try
            {
                Assert.True(new SchedulerTaskTypesProvider().TryGetTaskType("FindSignFiles", out var type));
                var deps = new SvodSchedulerTaskDeps<TaskSchedulerServiceSettings>(new TaskSchedulerServiceSettings(), null, m_db.DataSource, null);
                await ((SvodSchedulerTask<TaskSchedulerServiceSettings>)Activator.CreateInstance(type, deps, new LoadDataProxy())).RunAsync(CancellationToken.None);
            }
            finally
            {
                Directory.Delete(root, true);
            }

            Assert.Equal(new[] { @"s\e_20_1.sig" }, await m_db.QueryAsync("select sig_file_path from dbo.r_eds_sign"));
            // Empties the table so the next test on the shared fixture starts without this row.
            await m_db.ExecuteAsync("delete from dbo.r_eds_sign");
        }
    }
}
