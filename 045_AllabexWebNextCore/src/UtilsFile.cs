/*
 * File helpers for the web layer. ResponseStream sends a seekable stream to the HTTP client as an
 * attachment, in blocks whose size adapts to how long each write takes. The copy, move, delete and
 * save helpers wrap blocking file calls in tasks, and ReplaceInvalidCharacters cleans a name
 * before GetFileInfos resolves it under a base directory. CreateFileHtmlProtocolAsync joins
 * Utils.FontSizeAdjust, the private UTF-8 writer and PathProvider to store HTML under a fresh GUID
 * name.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using Allabex.Core.Utils;
using Allabex.Utilities;
using Microsoft.AspNetCore.Http;

namespace Allabex.WebNext.Core;

public static class UtilsFile
{
    /// <summary>
    /// Прогрессивная выдача в браузер файла.
    /// </summary>
    /// <param name="response">Response Web-сервера, c которого происходит запрос файла</param>
    /// <param name="file">исходный файл</param>
    /// <param name="fileName">Имя файла для браузера</param>
    /// <param name="mime">MIME тип файла</param>
    public static void ResponseStream(HttpResponse response, HttpContext context, Stream file, string fileName, string mime)
    {
        // Disposing the reader also closes file, so the caller must not use the stream afterwards.
        using (var br = new BinaryReader(file))
        {
            long bytesToSend = 0;
            response.Clear();
            response.Headers["Accept-Ranges"] = "bytes";
            // Uri.EscapeDataString percent-encodes the name so non-ASCII names survive in the
            // UTF-8 filename* form.
            response.Headers["Content-Disposition"] = "attachment;filename*=UTF-8''" + Uri.EscapeDataString(fileName);
            // bytesToSend stays 0, so Content-Length is the full file.Length, which requires a
            // seekable stream.
            response.Headers["Content-Length"] = (file.Length - bytesToSend).ToString();
            response.Headers["Connection"] = "Keep-Alive";
            int downloadDataBlock = 32768;

            //Чтение последовательности блоков фиксированного размера до тех пор, пока не будут прочитаны все данные из файла.
            var bytes = br.ReadBytes(downloadDataBlock);
        
            //Оптимизация потоков
            Stopwatch sw = new Stopwatch();
            // Stops at end of data, when ReadBytes returns an empty array, or as soon as the
            // client aborts the request.
            while (bytes.Length != 0 && !context.RequestAborted.IsCancellationRequested)
            {
                sw.Reset();

                sw.Start();

                response.Body.Write(bytes);
                response.Body.Flush();
                //Считываем новый блок байтов
                bytes = br.ReadBytes(downloadDataBlock);

                sw.Stop();
                var ts = sw.Elapsed;

                // Each round under 300 ms grows the block by 32 KiB (32768, 65536, 98304), a round
                // over 300 ms shrinks it by 32 KiB but never below 32768, and exactly 300 ms
                // leaves it unchanged.
                if (ts.TotalMilliseconds < 300)
                    downloadDataBlock = downloadDataBlock + 32768;
                if (ts.TotalMilliseconds > 300 && downloadDataBlock > 32768)
                    downloadDataBlock = downloadDataBlock - 32768;
            }

            br.Close();
            // A pending non-empty block means the loop ended through the abort, not at end of
            // data.
            if (bytes.Length != 0) // передача оборвалась
            {
                throw new Exception("Ошибка. Передача данных неожиданно оборвалась");
            }
        }
    }
    
    /// <summary>
    /// Исключить недоступимые для ОС символы из имени файла
    /// </summary>
    /// <param name="fileName">Имя файла</param>
    /// <returns>Имя файла без исключаемых символов</returns>
    public static string ReplaceInvalidCharacters(string fileName) 
    {
        // The invalid sets come from the running OS, so what is removed differs between Windows
        // and Linux; the check for a bare .. runs after this removal.
        var invalid = Path.GetInvalidFileNameChars().Concat(Path.GetInvalidPathChars()).ToArray();
        string result = invalid.Aggregate(fileName, (current, c) => current.Replace(c.ToString(), string.Empty));
        if (result == "..") { throw new ArgumentException("fileName"); }
        result = result.Replace("\\", "/");
        result = result.Replace("/", "-");
        result = result.Replace(":", "");
        result = result.Replace("*", "");
        result = result.Replace("?", "");
        result = result.Replace("../", "");
        result = result.Replace("./", "");
        result = result.Replace("\"", "");
        // The percent-encoded ../ is removed in any letter case, so %2E%2E%2Freport.pdf becomes
        // report.pdf.
        result = result.Replace("%2e%2e%2f", "", StringComparison.CurrentCultureIgnoreCase);
        return result;
    }

    /// <summary>
    /// Побуфферное копирование из одного потока в другой
    /// </summary>
    /// <param name="Source">Файл, из которого осуществляется чтение</param>
    /// <param name="Destination">Файл в который осуществляется запись</param>
    public static async Task CopyFileWithBufferAsync(StreamReader Source, StreamWriter Destination)
    {
        // Uses a 4096-character buffer; nothing is flushed or disposed here, so the caller must
        // flush Destination to get buffered characters written.
        char[] buffer = new char[0x1000];
        int numRead;
        while ((numRead = await Source.ReadAsync(buffer, 0, buffer.Length)) != 0)
        {
            await Destination.WriteAsync(buffer, 0, numRead);
        }
    }
    
    /// <summary>
    /// The source is opened before an existing destination is deleted, so a missing or locked
    /// source throws and leaves the destination intact; both streams close when the method ends.
    /// </summary>
    public static async Task CopyFileAsync(string sourceFile, string destFile)
    {
        // Open the file we want to copy
        await using var sourceStream = File.Open(sourceFile, FileMode.Open, FileAccess.Read);
        // Ensure the destination does not already exist
        if (File.Exists(destFile))
            await DeleteAsync(destFile);

        // Create a new file
        await using var destinationStream = File.Create(destFile);
        // Copy the contents of the source file to the destination file
        await sourceStream.CopyToAsync(destinationStream);
    }

    public static async Task MoveFileAsync(string sourceFile, string destFile)
    {
        // The source is deleted only after the copy has finished and its streams are closed; if
        // the copy throws, the source stays.
        await CopyFileAsync(sourceFile, destFile);
        await DeleteAsync(sourceFile);
    }

    public static Task DeleteAsync(string fileName)
    {
        try
        {
            // Clearing attributes such as read-only lets Delete succeed. If that throws, for
            // example for a missing file, File.Delete is tried instead, and it ignores a missing
            // file. Either way the deletion runs on the thread pool, and its errors appear when
            // the task is awaited.
            var fi = new FileInfo(fileName);
            fi.Attributes = FileAttributes.Normal;
            return Task.Factory.StartNew(fi.Delete);
        }
        catch (Exception)
        {
            return Task.Factory.StartNew(() => File.Delete(fileName));
        }
    }
    
    // писать в файл в кодировке UTF8
    private static async Task SaveTextToFileAsync(string path, string content)
    {
        try
        {
            // Overwrites an existing file, and Encoding.UTF8 writes a byte order mark at the
            // start; any failure is rethrown wrapped, with the original as inner exception.
            await using var sw = new StreamWriter(path, false, Encoding.UTF8);
            await sw.WriteAsync(content);
            sw.Close();
        }
        catch (Exception ex)
        {
            throw new Exception("Ошибка при сохранении текста в файл", ex);
        }
    }
    
    public static async Task<string> CreateFileHtmlProtocolAsync(HttpContext context, UserSession user, string htmlText)
    {
        // A GUID name keeps concurrent protocols from overwriting each other; the returned value
        // is the ProtocolPathVirtual for the same name.
        string fname = $"{Guid.NewGuid()}.htm";
        await SaveTextToFileAsync(PathProvider.ProtocolPathPhis(fname), Utils.FontSizeAdjust(htmlText));
        return PathProvider.ProtocolPathVirtual(context, user, fname);
    }
    
    public static async Task CreateDirectoryAsync(string path)
    {
        // Directory.CreateDirectory also creates missing parent folders and does not fail if
        // another caller created the folder after the Exists check.
        if (!Directory.Exists(path))
            await Task.Run(() => Directory.CreateDirectory(path));
    }

    public static async Task<byte[]> ReadAsyncFull(this Stream stream, CancellationToken cancellationToken = default)
    {
        var allBytes = new List<byte>();
        // The buffer is sized to the whole stream length, so the stream must support Length;
        // reading starts at the current position, and an empty stream gives an empty array.
        long length = stream.Length;
        byte[] buffer = new byte[length];

        int bytesRead;
        while ((bytesRead = await stream.ReadAsync(buffer, cancellationToken)) > 0)
        {
            allBytes.AddRange(buffer.Take(bytesRead));
        }

        return allBytes.ToArray();
    }
    
    /// <summary>
    /// Сгенерировать уникальное имя для файла
    /// </summary>
    /// <param name="fileName">Полное имя файла</param>
    /// <param name="shablon">Шаблон нумерации, например "{idx}"</param>
    /// <returns>Полное имя с идексом, например 'report_2.pdf'</returns>
    public static string IterateFileName(string fileName, string shablon)
    {
        if (string.IsNullOrEmpty(fileName))
            throw new ArgumentException("fileName");
        
        // Without the placeholder in the name, the name is handed to PathHelper.IterateFileName
        // unchanged.
        if (string.IsNullOrEmpty(shablon) || !fileName.Contains(shablon))
            return PathHelper.IterateFileName(fileName, null);
        
        string f;
        int idx = 0;
        // Counts from 1 until the replaced name does not exist: with report_1.pdf present and
        // report_2.pdf absent, report_{idx}.pdf gives report_2.pdf.
        do
        {
            idx++;
            f = fileName.Replace(shablon, idx.ToString());
        } while (File.Exists(f));

        return f;
    }
    
    public static List<FileInfo> GetFileInfos(string baseDirectory, ICollection<string> fileNames, SearchOption searchOption = SearchOption.TopDirectoryOnly)
    {
        if (string.IsNullOrEmpty(baseDirectory))
            throw new ArgumentException("invalid " + nameof(baseDirectory));
        
        if (fileNames == null)
            throw new ArgumentException("invalid " + nameof(fileNames));
        
        var dirInfo = new DirectoryInfo(baseDirectory);
        
        if (!dirInfo.Exists)
            throw new ArgumentException(nameof(baseDirectory) + " not exists");
        
        // Only the last path segment of each name is kept and cleaned, so folder parts in the
        // given names are dropped; empty names are skipped.
        var phisNames = fileNames.Where( name => !string.IsNullOrEmpty(name))
            .Select(name => ReplaceInvalidCharacters(Path.GetFileName(name))).ToList();
        
        // Top-level lookup combines each name with baseDirectory and keeps only existing files, in
        // input order with duplicates included.
        if (searchOption == SearchOption.TopDirectoryOnly)
            return phisNames.Select(fileName => Path.Combine(baseDirectory, fileName))
                .Select(phisPath => new FileInfo(phisPath))
                .Where(fileInfo => fileInfo.Exists).ToList();
        
        var res = new List<FileInfo>();
        // For deeper searches each cleaned name is a GetFiles pattern, so a name present in
        // several subfolders adds one entry per folder.
        foreach (var name in phisNames)
        {
            res.AddRange(dirInfo.GetFiles(name, searchOption));    
        }
        return res;
    }
}
