/*
 * Parses a semicolon-separated connection string into server, database, user and password, and
 * builds SQL client connection settings from them. The constructor keeps the raw string and
 * service URL, then fills the four parsed properties. GetCommandArguments and Settings build a new
 * settings object from those values on each call, so they must come after construction.
 */
using System;
using Allabex.Core.Configuration;
using Allabex.Core.Data;
using CommandArguments = Allabex.Core.Data.CommandArguments;
using ConnectionSettings = Allabex.Core.Data.ConnectionSettings;

namespace Allabex.Smev.Data
{
    //Данные для обращения к БД.
    public class Connection
    {
        //Конструктор.
        //Считывает необходимую информацию из строки подключения.
        public Connection(string connectionString, string appServiceUrl)
        {
            ConnectionString = connectionString;

            ApplicationServiceUrl = appServiceUrl;

            var temp = connectionString.Split(';');
            
            foreach (var subTemp in temp)
            {
                var item = subTemp.Split('=');

                // Any pair that is not exactly one key and one value is skipped, so a value
                // containing '=' (for example "Password=a=b") leaves that property null.
                if (item.Length != 2) continue;

                var (key, value) = (item[0], item[1]);

                // Keys match exactly and case-sensitively, with no trimming, so " User ID" is
                // ignored. Unknown keys are dropped, and a repeated key keeps its last value.
                switch (key)
                {
                    case "Data Source": Server = value; break;
                    case "Initial Catalog": DataBase = value; break;
                    case "User ID": User = value; break;
                    case "Password": Password = value; break;
                }
            }
        }

        //Создает аргументы для подключения к БД.
        public CommandArguments GetCommandArguments(params object[] args)
        {
            var connection = new ConnectionSettings
            {
                DataSourceType = DataSourceTypes.SqlClient,
                Server = Server,
                DataBase = DataBase,
                UserName = User,
                Password = Password
            };
            
            // With no arguments, params supplies an empty array rather than null.
            return new CommandArguments(connection)
            {
                Arguments = args
            };
        }

        public Allabex.Core.Data.ConnectionSettings Settings => new ConnectionSettings(DataSourceTypes.SqlClient, "Allabex.Smev", User, Password, Server, DataBase, 900, 900, false);

        //Независимый от платформы сервер.
        public string Server { get; private set; }

        //Независимая от платформы база данных.
        public string DataBase { get; private set; }

        //Независимый от платформы пользователь.
        public string User { get; private set; }

        //Независимый от платформы пароль.
        public string Password { get; private set; }

        //Строка подключения.
        public string ConnectionString { get; private set; }

        //Сервис приложения.
        public string ApplicationServiceUrl { get; private set; }
    }
}
