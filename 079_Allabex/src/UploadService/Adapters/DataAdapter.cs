/*
 * Stores upload files as rows of a PostgreSQL table and exposes them by link, which is the row id
 * as text. Each call opens its own connection through Open. Scalar runs one statement and closes
 * its connection at once. ReadFile leaves its connection, command and reader open inside the
 * returned stream so the content is streamed. The hash and signature methods read a file through
 * ReadFile, hand the stream to the service's crypto checker and dispose it afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Allabex.UploadService.Crypto;
using Allabex.WCF.UploadService.Common;
using Npgsql;

namespace Allabex.UploadService.Adapters
{
    /// <summary>
    /// Database store of the service (PostgreSQL, table upload_file from sql/upload_file.sql).
    /// A file link is the row id; the stored name keeps the DRAFTS or UPLOADS path.
    /// </summary>
    public class DataAdapter
    {
        private readonly ICryptoChecker cryptoChecker;
        private readonly string connectionString;

        /// <summary>
        /// The crypto checker is taken from the service once, at construction.
        /// </summary>
        public DataAdapter(UploadService service, string connectionString)
        {
            this.cryptoChecker = service.CryptoChecker;
            this.connectionString = connectionString;
        }

        /// <summary>
        /// Provider of the store: the read buffer size of the service depends on it.
        /// </summary>
        public string DbProvider => "POSTGRESQL";

        public bool FileExist(string fileLink)
        {
            // A link that is not a number gives false without a query; count(*) is a PostgreSQL
            // bigint and arrives as long.
            return long.TryParse(fileLink, out var id)
                && Scalar("select count(*) from upload_file where id = @id", ("id", id)) is long count && count > 0;
        }

        /// <summary>
        /// Null when there is no such file; FileName is the bare name.
        /// </summary>
        public TransferFileInfo GetFileInfo(string fileLink)
        {
            // Existence is checked by a separate query first, so a missing row returns null
            // instead of reaching Read.
            if (!FileExist(fileLink))
                return null;
            using (var conn = Open())
            using (var cmd = Command(conn, "select file_name, length(content) from upload_file where id = @id", ("id", long.Parse(fileLink))))
            using (var reader = cmd.ExecuteReader())
            {
                reader.Read();
                // Backslashes become slashes before the name is taken, e.g. "UPLOADS\a\b.txt"
                // gives "b.txt"; the length of the content is its size in bytes.
                return new TransferFileInfo
                {
                    FileName = Path.GetFileName(reader.GetString(0).Replace('\\', '/')),
                    Size = reader.GetInt32(1),
                    LoadCompleted = true
                };
            }
        }

        public Stream ReadFile(string fileLink)
        {
            var conn = Open();
            var cmd = Command(conn, "select content from upload_file where id = @id", ("id", long.Parse(fileLink)));
            // SequentialAccess lets the content be read as a stream instead of loading the whole
            // value at once.
            var reader = cmd.ExecuteReader(System.Data.CommandBehavior.SequentialAccess);
            // With no row, the three objects are disposed here, since no stream takes them.
            if (!reader.Read())
            {
                reader.Dispose();
                cmd.Dispose();
                conn.Dispose();
                throw new FileNotFoundException($"Файл по ссылке \"{fileLink}\" не найден.");
            }
            // On success, the connection, command and reader are passed to the stream and are not
            // disposed here.
            return new NpgsqlDataReadStream(conn, cmd, reader, 0);
        }

        /// <summary>
        /// The byte range is inclusive at both ends and cut at the end of the file.
        /// </summary>
        public byte[] GetFileContent(string fileLink, long beginByte, long endByte)
        {
            // PostgreSQL substring counts from 1 and the range is inclusive, e.g. bytes 0 to 9
            // become from 1 for 10; both values are cast to int, and a missing row gives null.
            return (byte[])Scalar("select substring(content from @from for @count) from upload_file where id = @id",
                ("id", long.Parse(fileLink)), ("from", (int)beginByte + 1), ("count", (int)(endByte - beginByte + 1)));
        }

        /// <summary>
        /// Stores the content under the name; a file of the same name is replaced only with
        /// rewrite. Returns the row id.
        /// </summary>
        public long SaveFile(byte[] content, string fileName, bool rewrite)
        {
            // Names are matched in full, path included, so the same bare name in another folder is
            // a different file.
            var existing = Scalar("select id from upload_file where file_name = @name", ("name", fileName));
            if (existing is long id)
            {
                if (!rewrite)
                    throw new InvalidOperationException($"Файл \"{Path.GetFileName(fileName.Replace('\\', '/'))}\" уже существует на сервере.");
                // Rewriting keeps the row id, so existing links still point at the file.
                Scalar("update upload_file set content = @content where id = @id", ("content", content), ("id", id));
                return id;
            }
            return (long)Scalar("insert into upload_file (file_name, content) values (@name, @content) returning id",
                ("name", fileName), ("content", content));
        }

        public string GetFileName(string fileLink)
        {
            // Unlike FileExist, a non-numeric link makes long.Parse throw; a missing row gives
            // null.
            return (string)Scalar("select file_name from upload_file where id = @id", ("id", long.Parse(fileLink)));
        }

        public void RenameFile(string fileLink, string newFileName)
        {
            // Update and delete also go through Scalar; an unknown id changes nothing and raises
            // no error.
            Scalar("update upload_file set file_name = @name where id = @id", ("name", newFileName), ("id", long.Parse(fileLink)));
        }

        public void DeleteFile(string fileLink)
        {
            Scalar("delete from upload_file where id = @id", ("id", long.Parse(fileLink)));
        }

        public string GetFileHash(string fileLink, string hashAlgOid)
        {
            using (var stream = ReadFile(fileLink))
            {
                return cryptoChecker.GetHash(stream, hashAlgOid);
            }
        }

        public IDictionary<string, string> CheckFileSign(string fileLink, IDictionary<string, string> checkParams)
        {
            using (var stream = ReadFile(fileLink))
            {
                return cryptoChecker.CheckStream(stream, checkParams);
            }
        }

        public IDictionary<string, string> CheckFileSign(string fileLink, string signLink, IDictionary<string, string> checkParams)
        {
            // Both files are open at once, each on its own connection.
            using (var stream = ReadFile(fileLink))
            using (var signStream = ReadFile(signLink))
            {
                return cryptoChecker.CheckStream(stream, signStream, checkParams);
            }
        }

        public IDictionary<string, string> GetCertInfoFile(string fileLink, IDictionary<string, string> args)
        {
            using (var stream = ReadFile(fileLink))
            {
                return cryptoChecker.GetCertInfoFile(stream, args);
            }
        }

        public IDictionary<string, string> AssembleSignature(string fileLink, IDictionary<string, string> args)
        {
            using (var stream = ReadFile(fileLink))
            {
                return cryptoChecker.AssembleSignature(stream, args);
            }
        }

        private NpgsqlConnection Open()
        {
            var conn = new NpgsqlConnection(connectionString);
            conn.Open();
            return conn;
        }

        /// <summary>
        /// AddWithValue infers each parameter type from its value: long for ids, int for the range
        /// and a byte array for content.
        /// </summary>
        private static NpgsqlCommand Command(NpgsqlConnection conn, string sql, params (string Name, object Value)[] parameters)
        {
            var cmd = new NpgsqlCommand(sql, conn);
            foreach (var (name, value) in parameters)
            {
                cmd.Parameters.AddWithValue(name, value);
            }
            return cmd;
        }

        private object Scalar(string sql, params (string Name, object Value)[] parameters)
        {
            using (var conn = Open())
            using (var cmd = Command(conn, sql, parameters))
            {
                return cmd.ExecuteScalar();
            }
        }
    }
}
