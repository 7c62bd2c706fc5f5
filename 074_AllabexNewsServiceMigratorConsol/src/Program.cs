/*
 * Asks on the console for a PostgreSQL server, database name, user and password, builds a
 * connection string from them, and applies Entity Framework Core migrations through a
 * ServiceDbContext resolved from a fresh service container. Migrations are loaded from the
 * Allabex.NewsService.PostgreSQL assembly, not from the context's own assembly. The exit code is 0
 * on success and 1 after any exception is printed.
 */
using System;
using Allabex.NewsService.Data.Context;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Npgsql;

namespace Allabex.NewsService.MigratorConsoleApp;

internal class Program
{
    private static int Main(string[] args)
    {
        Console.WriteLine("Создание (или обновление) базы данных сервиса новостей");
        try
        {
            var appName = "news_service";
            Console.WriteLine("Укажите сервер БД (и порт если требуется)");
            Console.WriteLine("пример -> 192.168.0.1:3128");
            // The server text may carry a port after a colon; GetConnectionString splits it.
            var server = Console.ReadLine();
            Console.WriteLine("Укажите имя БД");
            var dbName = Console.ReadLine();
            Console.WriteLine("Укажите пользователя (с правами создания БД)");
            var userName = Console.ReadLine();
            Console.WriteLine($"Укажите пароль пользователя {userName}");
            var password = Console.ReadLine();
            var services = new ServiceCollection();
            services.AddLogging();
            string connectionString = GetConnectionString(appName, server, dbName, userName, password);
            services.AddDbContext<ServiceDbContext>(options =>
            {
                // UseNpgsql keeps the connection string built above for every context this
                // container creates.
                options.UseNpgsql(connectionString,
                    b => b.MigrationsAssembly("Allabex.NewsService.PostgreSQL"));
                
            }, ServiceLifetime.Scoped);
            using (var db = services.BuildServiceProvider().GetService<ServiceDbContext>())
            {
                // Migrate creates the database if it is missing, then applies pending migrations
                // in order.
                db.Database.Migrate();
            }
        }
        catch (Exception e)
        {
            Console.WriteLine(e.Message);
            Console.WriteLine(e.StackTrace);
            // A non-zero exit code lets calling scripts detect the failure.
            return 1;
        }

        return 0;
    }
    
    public static string GetConnectionString(string appName, string server, string database, string userName, string password)
    {
        // For example, "db:3128" gives host "db" and port 3128, while "db" or "db:abc" falls back
        // to port 5432.
        var hostData = server.Split(':');
        var builder = new NpgsqlConnectionStringBuilder
        {
            ApplicationName = appName,
            Username            = userName,
            Password            = password,
            Host                = hostData[0],
            Port                = hostData.Length > 1 && int.TryParse(hostData[1], out int port) ? port : 5432,
            Database            = database,
            Pooling             = true,
            MinPoolSize         = 0,
            MaxPoolSize         = 100,
            Timeout             = 15,
            CommandTimeout      = 30
        };
        return builder.ToString();
    }
}
