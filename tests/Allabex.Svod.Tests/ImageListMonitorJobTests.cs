/*
 * Runs the ImageListMonitor scheduler task against a gRPC storage server that keeps its files in a
 * temporary folder. Options in the database make the test file 2048 bytes and the time limit 0
 * seconds, so every run counts as slow. The task type is looked up by name and created through
 * Activator. Its images initializer gets the test data source and the single gRPC loader through
 * the two nested adapter classes. After the server is disposed, the test checks the saved
 * measurement row and the queued notification mail.
 */
using System.Diagnostics.CodeAnalysis;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.TaskScheduler;
using Allabex.Core.DomainObjects;
using Allabex.Images.FileLoader;
using Allabex.Images.FileLoader.Grpc;
using Allabex.Services.Common.SslPolicy;
using Allabex.StorageService.Client;
using Allabex.StorageService.Client.ClientFactory;
using Allabex.StorageService.Client.Configuration;
using Allabex.Svod.DomainModels;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Options;
using Allabex.Svod.DomainModels.Scheduler;
using Allabex.Svod.DomainObjects.Adapters;
using Allabex.TaskSchedulerService.Common.Tasks;
using Autofac.Features.Indexed;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using StorageServiceStub;
using Xunit;

namespace Allabex.Svod.Tests
{
    public class ImageListMonitorJobTests : IClassFixture<SvodDatabase>
    {
        readonly SvodDatabase m_db;

        public ImageListMonitorJobTests(SvodDatabase db) => m_db = db;

        [Fact]
        public async Task ImageListMonitor_PutsATestFileIntoTheStorageAndBack_MailsWhenSlowerThanTheLimitAndSavesTheMeasurement()
        {
            // The script creates the image test and mail queue tables the task writes to.
            await m_db.ExecuteAsync(await File.ReadAllTextAsync(Path.Combine(AppContext.BaseDirectory, "image_service_test.sql")));
            var folder = Directory.CreateTempSubdirectory("svod-storage").FullName;
            // The provider supplies the storage client factory, the file storage client and the
            // logger factory that the gRPC loader needs.
            await using var services = new ServiceCollection().AddLogging().ConfigureStorageServiceClient().BuildServiceProvider();
            // The storage server starts on the temporary folder and returns the address that is
            // then written into the STORAGE_ADDRESS option.
            var (storage, address) = await StorageServer.StartAsync(folder);
            try
            {
                // a limit of 0 seconds: every run is too slow
                await m_db.ExecuteAsync(@"select dbo.set_val('IMAGES', 'STORAGE_TYPE', 'Grpc'); select dbo.set_val('IMAGES', 'STORAGE_ADDRESS', @address);
                    select dbo.set_val('IMAGE_LIST_TEST_EMAIL', 'CHAR_VALUE', 'admin@x.ru'); select dbo.set_val('IMAGE_LIST_TEST_FILESIZE', 'CHAR_VALUE', '2048');
                    select dbo.set_val('IMAGE_LIST_TEST_TIMELIMIT', 'CHAR_VALUE', '0')", new Npgsql.NpgsqlParameter("address", address));
                var loader = new FileLoaderGrpc(services.GetRequiredService<StorageGrpcClientFactory>(), services.GetRequiredService<FileStorageClient>(),
                    null, new ServerCertificateValidator(), services.GetRequiredService<ILoggerFactory>());
                var images = new SvodImagesLoaderInitializer(new MainDataSource(m_db.DataSource), new Loaders(loader));

                // The task has to be registered under this name; the Assert fails the test before
                // any work if it is not.
                Assert.True(new SchedulerTaskTypesProvider().TryGetTaskType("ImageListMonitor", out var type));
                var deps = new SvodSchedulerTaskDeps<ServerJobSettings>(new ServerJobSettings(), null, m_db.DataSource, null);
                // Activator matches a constructor by these argument types, so their order follows
                // the task's constructor.
                var task = (SvodSchedulerTask<ServerJobSettings>)Activator.CreateInstance(type, deps, new LoadDataProxy(), new OptionsLoader(), images);
                await task.RunAsync(CancellationToken.None);

                // Success is expected even though the limit is exceeded, because slowness is
                // reported by mail and not as a failed run.
                Assert.Equal(TaskResultType.Success, task.TaskState.ResultType);
            }
            finally
            {
                await storage.DisposeAsync();
                Directory.Delete(folder, true);
            }

            // The measurement must record the configured 2048 bytes, a file name, and upload and
            // download times that are not negative.
            var saved = Assert.Single(await m_db.QueryAsync("select size || '|' || (filename is not null) || '|' || (upload_time >= 0 and download_time >= 0) from dbo.image_service_test"));
            Assert.Equal("2048|true|true", saved);
            var mail = Assert.Single(await m_db.QueryAsync("select email || '|' || subject || '|' || body from dbo.mail_send_queue"));
            // The mail goes to the address from the IMAGE_LIST_TEST_EMAIL option, and its body
            // opens with the slow-service warning.
            Assert.StartsWith("admin@x.ru|Результат задачи мониторинга работы сервиса документов|Внимание, обнаружена медленная работа сервиса документов.", mail);
            Assert.Contains("Размер - 2048 байт", mail);
        }

        sealed class MainDataSource(DataSource dataSource) : ISvodDataSourceProvider
        {
            /// <summary>
            /// Whatever the token, it returns the data source given to the constructor.
            /// </summary>
            public Task<DataSource> GetMainDataSourceAsync(CancellationToken cancellationToken = default) => Task.FromResult(dataSource);
        }

        sealed class Loaders(IFileLoader loader) : IIndex<StorageTypes, IFileLoader>
        {
            /// <summary>
            /// Only the storage type of the wrapped loader is known; any other key throws
            /// KeyNotFoundException.
            /// </summary>
            public IFileLoader this[StorageTypes key] => key == loader.StorageType ? loader : throw new KeyNotFoundException();

            public bool TryGetValue(StorageTypes key, [NotNullWhen(true)] out IFileLoader value)
            {
                // For any other key the out value is null and the method returns false.
                value = key == loader.StorageType ? loader : null;
                return value != null;
            }
        }
    }
}
