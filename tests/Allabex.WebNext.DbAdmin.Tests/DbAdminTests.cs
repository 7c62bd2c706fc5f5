using System.Collections.Concurrent;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.DbClient;
using Allabex.WebNext.Core;
using Allabex.WebNext.Core.Cache;
using Allabex.WebNext.DbAdmin.Models;
using Xunit;

public class DbAdminTests
{
    // Session storage kept in memory for the test (the host uses Redis or SQL storage).
    private class MemoryStorage : ISessionStorage
    {
        public readonly ConcurrentDictionary<string, object> Items = new();
        public object Get(string c, string k) => Items.TryGetValue(c + k, out var v) ? v : null;
        public T Get<T>(string c, string k) where T : class => Get(c, k) as T;
        public void Put(string c, string k, object o) => Items[c + k] = o;
        public bool ContainsKey(string c, string k) => Items.ContainsKey(c + k);
        public bool Remove(string c, string k) => Items.TryRemove(c + k, out _);
        public Task<object> GetAsync(string c, string k, CancellationToken t = default) => Task.FromResult(Get(c, k));
        public Task<T> GetAsync<T>(string c, string k, CancellationToken t = default) where T : class => Task.FromResult(Get<T>(c, k));
        public Task PutAsync(string c, string k, object o, CancellationToken t = default) { Put(c, k, o); return Task.CompletedTask; }
        public Task<bool> ContainsKeyAsync(string c, string k, CancellationToken t = default) => Task.FromResult(ContainsKey(c, k));
        public Task<bool> RemoveAsync(string c, string k, CancellationToken t = default) => Task.FromResult(Remove(c, k));
    }

    private class Accessor : IUserSessionAccessor
    {
        public UserSession UserSession { get; set; }
        public Microsoft.AspNetCore.Http.HttpContext HttpContext { get; set; }
        public string SourceDocument { get; set; }
    }

    [Fact]
    public async Task DataSourceStorage_PutsAndRemovesAllKeysOfTheServer()
    {
        var session = new UserSession { ClientId = "c1", DataSource = new DataSource(new ConnectionSettings { Server = "127.0.0.1:5432" }) };
        var storage = new MemoryStorage();
        var sut = new SqlAdminDataSourceStorage(new Accessor { UserSession = session }, storage);

        var ds = new DataSource();
        await sut.PutAsync("k1", ds);
        Assert.Same(ds, await sut.GetAsync("k1"));
        Assert.Equal(new List<string> { "k1" }, storage.Get<List<string>>("c1", "sqladmin_127_0_0_1_5432"));

        await sut.RemoveAllKeysAsync();
        Assert.Empty(storage.Items);
    }

    [Fact]
    public void SqlAdminParam_ToINode_BuildsParentChain()
    {
        var root = new SqlAdminParam { INode = new SqlAdminNavigationItem { Name = "server" } };
        var db = new SqlAdminParam { parent = root, INode = new SqlAdminNavigationItem { Name = "db", SqlAdminNodeType = SqlAdminNodeType.SqlServerDb },
            children = new List<SqlAdminParam> { new() { INode = new SqlAdminNavigationItem { Name = "mail" } } } };

        var node = db.ToINode();

        Assert.Equal("db", node.Data.Name);
        Assert.Equal("server", node.Parent.Data.Name);
        Assert.Equal("mail", node.DirectChildren.Nodes.Single().Data.Name);
    }
}
