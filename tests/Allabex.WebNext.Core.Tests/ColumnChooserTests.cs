using Allabex.Core.Data;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainModels.Abstract;
using Allabex.DbClient;
using Allabex.WebNext.Core.Models;
using Xunit;

namespace Allabex.WebNext.Core.Tests;

/// <summary>
/// The column chooser of an object's list (sql/column_chooser.sql): the object's columns for the client
/// grid, key as data index, name as text, in their order.
/// </summary>
public class ColumnChooserTests
{
    [Fact]
    public async Task ColumnsOfTheObjectComeInTheirOrder()
    {
        await using var db = await ScratchPostgres.CreateAsync();
        await db.RunAsync(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "../../../../../045_AllabexWebNextCore/sql/column_chooser.sql")) + """
            ; insert into dbo.column_chooser values ('PAY', 'sum', 'Сумма', 2), ('PAY', 'num', 'Номер', 1), ('DOC', 'name', 'Имя', 1);
            """);
        var session = new UserSession { ClientId = "c1", ConnectionSettings = new DbAccessProvider().ResolveDbAccess(DataSourceTypes.PostgreSql).BuildConnectionSettings(db.ConnectionString) };
        session.SetMainDataSource();
        var model = new ColumnChooserInnerModel(new ModelProvider<ColumnChooserModel>(() => new ColumnChooserModel(new BaseModelDeps(), new DbAccessProvider())), session);

        var columns = await model.LoadColumns("PAY", default);

        Assert.Equal(new[] { ("num", "Номер", 1), ("sum", "Сумма", 2) }, columns.Select(c => (c.dataIndex, c.text, c.order)));
    }
}
