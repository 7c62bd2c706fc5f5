// Stand-in for the S3-compatible file storage of the SMEV 3 exchange: path-style PUT, GET and HEAD of
// objects (/bucket/key) over a local folder; it keeps no metadata beyond the file itself.
using System.Text;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace S3StorageStub
{
    public static class S3StorageApp
    {
        public static WebApplication Build(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            var app = builder.Build();
            var root = app.Configuration["Root"] ?? Path.Combine(Path.GetTempPath(), "s3-storage");
            var login = app.Configuration["Login"];

            app.Run(async context =>
            {
                var request = context.Request;
                var parts = request.Path.Value.TrimStart('/').Split('/', 2);
                // Only the access key named after Credential= is compared with Login; the
                // request's signature is never checked, whereas S3 rejects a request whose
                // Signature V4 does not match.
                if (!string.IsNullOrEmpty(login) && AccessKey(request) != login)
                {
                    await Error(context.Response, 403, "InvalidAccessKeyId", "Неизвестный ключ доступа.");
                    return;
                }
                if (parts.Length < 2 || parts[1].Length == 0 || parts[1].Split('/').Contains(".."))
                {
                    await Error(context.Response, 400, "InvalidRequest", "Ожидается путь /bucket/key.");
                    return;
                }
                // Objects are plain files under the bucket folder, so a key cannot be both an
                // object and a prefix of other keys (such as a/b next to a/b/c), which S3's flat
                // keys allow.
                var file = Path.Combine(root, parts[0], Uri.UnescapeDataString(parts[1]).Replace('/', Path.DirectorySeparatorChar));

                if (HttpMethods.IsPut(request.Method))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(file));
                    var data = await ReadBody(request);
                    await File.WriteAllBytesAsync(file, data);
                    context.Response.Headers.ETag = "\"" + Convert.ToHexString(System.Security.Cryptography.MD5.HashData(data)).ToLowerInvariant() + "\"";
                    return;
                }
                if (!HttpMethods.IsGet(request.Method) && !HttpMethods.IsHead(request.Method))
                {
                    await Error(context.Response, 405, "MethodNotAllowed", "Метод не поддерживается.");
                    return;
                }
                if (!File.Exists(file))
                {
                    await Error(context.Response, 404, "NoSuchKey", "Объект не найден.");
                    return;
                }
                var content = await File.ReadAllBytesAsync(file);
                long from = 0, to = content.Length - 1;
                var range = request.Headers.Range.ToString();
                if (range.StartsWith("bytes="))
                {
                    var bounds = range.Substring(6).Split('-');
                    from = long.Parse(bounds[0]);
                    if (bounds[1].Length > 0) to = Math.Min(long.Parse(bounds[1]), to);
                    context.Response.StatusCode = 206;
                    context.Response.Headers.ContentRange = $"bytes {from}-{to}/{content.Length}";
                }
                context.Response.ContentType = "application/octet-stream";
                context.Response.ContentLength = to - from + 1;
                context.Response.Headers.ETag = "\"" + Convert.ToHexString(System.Security.Cryptography.MD5.HashData(content)).ToLowerInvariant() + "\"";
                context.Response.Headers.LastModified = File.GetLastWriteTimeUtc(file).ToString("R");
                if (HttpMethods.IsGet(request.Method))
                    await context.Response.Body.WriteAsync(content, (int)from, (int)(to - from + 1));
            });
            return app;
        }

        /// <summary>The access key of a signature V4 Authorization header (Credential=key/date/...).</summary>
        private static string AccessKey(HttpRequest request)
        {
            var auth = request.Headers.Authorization.ToString();
            var at = auth.IndexOf("Credential=", StringComparison.Ordinal);
            return at < 0 ? null : auth.Substring(at + 11).Split('/')[0];
        }

        /// <summary>
        /// The object's bytes: plain, or in the aws-chunked encoding the SDK streams with
        /// ("size-in-hex[;extensions]\r\n data \r\n", a zero-size chunk, then trailers).
        /// </summary>
        private static async Task<byte[]> ReadBody(HttpRequest request)
        {
            using var buffer = new MemoryStream();
            await request.Body.CopyToAsync(buffer);
            var body = buffer.ToArray();
            var sha = request.Headers["x-amz-content-sha256"].ToString();
            if (!sha.StartsWith("STREAMING-") && !request.Headers.ContentEncoding.ToString().Contains("aws-chunked"))
                return body;

            using var data = new MemoryStream();
            var at = 0;
            while (at < body.Length)
            {
                var lineEnd = IndexOfCrLf(body, at);
                var header = Encoding.ASCII.GetString(body, at, lineEnd - at);
                // The extensions after ';', which carry each chunk's signature, are dropped
                // unchecked, and trailers after the zero-size chunk are ignored, while S3 verifies
                // every chunk signature.
                var size = Convert.ToInt32(header.Split(';')[0], 16);
                at = lineEnd + 2;
                if (size == 0) break;
                data.Write(body, at, size);
                at += size + 2;
            }
            return data.ToArray();
        }

        private static int IndexOfCrLf(byte[] data, int from)
        {
            for (var i = from; i < data.Length - 1; i++)
                if (data[i] == '\r' && data[i + 1] == '\n') return i;
            return data.Length;
        }

        private static async Task Error(HttpResponse response, int status, string code, string message)
        {
            response.StatusCode = status;
            response.ContentType = "application/xml";
            await response.WriteAsync($"<?xml version=\"1.0\" encoding=\"UTF-8\"?><Error><Code>{code}</Code><Message>{message}</Message></Error>");
        }
    }
}
