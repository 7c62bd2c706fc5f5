using System.Collections.Concurrent;
using System.Data;
using Newtonsoft.Json;

namespace Allabex.Core.WebNext.Models.Cache;

/// <summary>
/// Text entries kept in the memory of the web server. Data sets and tables are written as XML with
/// their schema (table names and column types survive; rows deleted and not yet accepted are left
/// out; a data set read back holds new rows, so a row deleted from it is gone at once), other values as JSON. <see cref="Get(string, string)"/> gives the stored text itself.
/// </summary>
public class MemoryTextCacheStorage : ITextCacheStorage
{
    private readonly ConcurrentDictionary<(string ClientId, string Key), string> m_entries = new();

    public object Get(string clientId, string key)
    {
        return m_entries.TryGetValue((clientId, key), out var text) ? text : null;
    }

    public T Get<T>(string clientId, string key) where T : class
    {
        return m_entries.TryGetValue((clientId, key), out var text) ? (T)Read(text, typeof(T)) : null;
    }

    public void Put(string clientId, string key, object obj)
    {
        m_entries[(clientId, key)] = Write(obj);
    }

    public bool ContainsKey(string clientId, string key)
    {
        return m_entries.ContainsKey((clientId, key));
    }

    public bool Remove(string clientId, string key)
    {
        return m_entries.TryRemove((clientId, key), out _);
    }

    public Task<object> GetAsync(string clientId, string key, CancellationToken cancellationToken = default)
    {
        return Task.FromResult(Get(clientId, key));
    }

    public Task<T> GetAsync<T>(string clientId, string key, CancellationToken cancellationToken = default) where T : class
    {
        return Task.FromResult(Get<T>(clientId, key));
    }

    public Task PutAsync(string clientId, string key, object obj, CancellationToken cancellationToken = default)
    {
        Put(clientId, key, obj);
        return Task.CompletedTask;
    }

    public Task<bool> ContainsKeyAsync(string clientId, string key, CancellationToken cancellationToken = default)
    {
        return Task.FromResult(ContainsKey(clientId, key));
    }

    public Task<bool> RemoveAsync(string clientId, string key, CancellationToken cancellationToken = default)
    {
        return Task.FromResult(Remove(clientId, key));
    }

    private static string Write(object obj)
    {
        switch (obj)
        {
            case DataSet dataSet:
            {
                using var writer = new StringWriter();
                dataSet.WriteXml(writer, XmlWriteMode.WriteSchema);
                return writer.ToString();
            }
            case DataTable table:
            {
                using var writer = new StringWriter();
                table.WriteXml(writer, XmlWriteMode.WriteSchema);
                return writer.ToString();
            }
            default:
                return JsonConvert.SerializeObject(obj);
        }
    }

    private static object Read(string text, Type type)
    {
        if (typeof(DataSet).IsAssignableFrom(type))
        {
            var dataSet = (DataSet)Activator.CreateInstance(type);
            using var reader = new StringReader(text);
            dataSet.ReadXml(reader, XmlReadMode.ReadSchema);
            return dataSet;
        }
        if (typeof(DataTable).IsAssignableFrom(type))
        {
            var table = (DataTable)Activator.CreateInstance(type);
            using var reader = new StringReader(text);
            table.ReadXml(reader);
            table.AcceptChanges();
            return table;
        }
        return JsonConvert.DeserializeObject(text, type);
    }
}
