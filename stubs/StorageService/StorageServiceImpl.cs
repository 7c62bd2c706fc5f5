// Stands in for the outside gRPC file storage service: Upload, Download, Delete and Find over
// FolderStorage, with the file description in the base64 JSON "file-info" header.
using System.Security.Cryptography;
using System.Text;
using Google.Protobuf;
using Grpc.Core;
using Newtonsoft.Json;
using Storage.Common;

namespace StorageServiceStub;

public class StorageServiceImpl : StorageService.Storage.StorageBase
{
    private const int CHUNK_SIZE = 65536;
    private readonly FolderStorage m_storage;

    public StorageServiceImpl(FolderStorage storage)
    {
        m_storage = storage;
    }

    public override async Task<UploadResponse> Upload(IAsyncStreamReader<UploadRequest> requestStream, ServerCallContext context)
    {
        CheckToken(context);
        var header = context.RequestHeaders.GetValue("file-info")
            ?? throw new RpcException(new Status(StatusCode.InvalidArgument, "Нет заголовка file-info."));
        var info = JsonConvert.DeserializeObject<Storage.Common.FileInfo>(Encoding.UTF8.GetString(Convert.FromBase64String(header)));
        var id = Guid.NewGuid().ToString("N");
        var path = m_storage.DataPath(id);
        await using (var file = File.Create(path))
        {
            while (await requestStream.MoveNext(context.CancellationToken))
            {
                requestStream.Current.Data.WriteTo(file);
            }
        }
        // The received file must match the size and hash the client declared.
        var received = new System.IO.FileInfo(path).Length;
        var hash = Hash(path, info.HashFunction);
        if (received != info.Size || (!string.IsNullOrEmpty(info.Hash) && hash != info.Hash))
        {
            File.Delete(path);
            throw new RpcException(new Status(StatusCode.InvalidArgument, "Размер или хэш файла не совпадают с заявленными."));
        }
        m_storage.WriteInfo(id, info);
        return new UploadResponse { Id = id };
    }

    public override async Task Download(DownloadRequest request, IServerStreamWriter<DownloadResponse> responseStream, ServerCallContext context)
    {
        CheckToken(context);
        if (!m_storage.Exists(request.Id))
        {
            throw new RpcException(new Status(StatusCode.NotFound, $"Файл {request.Id} не найден."));
        }
        var info = m_storage.ReadInfo(request.Id);
        var header = Convert.ToBase64String(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(info)));
        await context.WriteResponseHeadersAsync(new Metadata { { "file-info", header } });
        await using var file = File.OpenRead(m_storage.DataPath(request.Id));
        var buffer = new byte[CHUNK_SIZE];
        int count;
        while ((count = await file.ReadAsync(buffer, context.CancellationToken)) > 0)
        {
            await responseStream.WriteAsync(new DownloadResponse { Data = ByteString.CopyFrom(buffer, 0, count) });
        }
    }

    public override Task<DeleteResponse> Delete(DeleteRequest request, ServerCallContext context)
    {
        CheckToken(context);
        return Task.FromResult(new DeleteResponse { Success = m_storage.Delete(request.Id) });
    }

    public override Task<SearchResult> Find(SearchRequest request, ServerCallContext context)
    {
        CheckToken(context);
        var result = new SearchResult();
        if (m_storage.Exists(request.Id))
        {
            result.Files.Add(new StoredFile { Id = request.Id, FileInfo = m_storage.ReadInfo(request.Id) });
        }
        return Task.FromResult(result);
    }

    private void CheckToken(ServerCallContext context)
    {
        if (!string.IsNullOrEmpty(m_storage.Token) && context.RequestHeaders.GetValue("authorization") != m_storage.Token)
        {
            throw new RpcException(new Status(StatusCode.Unauthenticated, "Неверный токен."));
        }
    }

    private static string Hash(string path, string hashFunction)
    {
        using var stream = File.OpenRead(path);
        using HashAlgorithm algorithm = (hashFunction ?? "").ToLowerInvariant() switch
        {
            "md5" => MD5.Create(),
            "sha1" => SHA1.Create(),
            _ => SHA256.Create()
        };
        return Convert.ToHexStringLower(algorithm.ComputeHash(stream));
    }
}
