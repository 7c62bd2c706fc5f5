/*
 * Tests the SMEV data source lookup on the application context, the detached file signature and
 * its reader, async file text and bytes, argument access by index and type, checked-row filtering,
 * cutting a logic error message and a certificate error message.
 */
using System.Data;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Allabex.Core;
using Allabex.Core.Data;
using Allabex.DbClient;
using Allabex.Smev.Utils.Utils;
using Allabex.SMEV.Utils;
using Allabex.SMEV.Utils.Tools;

// ApplicationContext.Current, SystemSettings, ALLABEX_KEY_FILE and the GOST names in CryptoConfig are process-wide.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Allabex.SMEV.Tests;

public class SmevUtilsTests
{
    /// <summary>
    /// An empty subclass, only so a context can be built and set as ApplicationContext.Current.
    /// </summary>
    private class TestContext : ApplicationContext
    {
    }

    [Fact]
    public void GetSmevDataSource_TakesTheOneSmevComplexAmongAlternatives()
    {
        var context = new TestContext { ConnectionSettings = new ConnectionSettings() };
        context.MainDataSource.ComplexId = 1;
        ApplicationContext.Current = context;

        // With only the main source, on complex 1, no SMEV source exists: false, null and a "not
        // found" error.
        Assert.False(AppContextHelper.GetSmevDataSource(out var none, out var error));
        Assert.Null(none);
        Assert.Equal("Комплекс СМЭВ не найден.", error);

        var smev = new DataSource { ComplexId = 50, Name = "smev" };
        context.AlternativeDataSources.Add(smev);
        // One alternative source with complex 50 is returned as the SMEV source.
        Assert.True(AppContextHelper.GetSmevDataSource(out var found, out error));
        Assert.Same(smev, found);
        Assert.Null(error);

        context.AlternativeDataSources.Add(new DataSource { ComplexId = 50 });
        // A second alternative with complex 50 makes the lookup ambiguous and it fails with a
        // "several found" error.
        Assert.False(AppContextHelper.GetSmevDataSource(out found, out error));
        Assert.Equal("Найдено несколько комплексов СМЭВ.", error);

        context.MainDataSource.ComplexId = 50;
        // Once the main source is on complex 50, it is returned even with two such alternatives.
        Assert.True(AppContextHelper.GetSmevDataSource(out found, out _));
        Assert.Same(context.MainDataSource, found);
    }

    [Fact]
    public void SignFile_WritesDetachedSignatureThatGetSignInfoReads()
    {
        using var certificate = GostCrypto.GostAlgorithms.CreateCertificate("CN=Иванов И.И., O=Test");
        var file = Path.GetTempFileName();
        try
        {
            File.WriteAllText(file, "данные");
            // The signature is written beside the file as file + ".sig", and GetSignInfo reads the
            // signer's name from the certificate subject.
            CertificateUtils.SignFile(file, certificate);
            Assert.StartsWith("Иванов И.И.", CertificateUtils.GetSignInfo(file, file + ".sig"));
        }
        finally
        {
            File.Delete(file);
            File.Delete(file + ".sig");
        }
    }

    [Fact]
    public async Task FileAsync_WritesAndReadsBack()
    {
        var file = Path.GetTempFileName();
        try
        {
            await FileAsync.WriteAllTextAsync(file, "текст", CancellationToken.None);
            Assert.Equal("текст", await FileAsync.ReadAllTextAsync(file, null, CancellationToken.None));
            // The bytes equal plain UTF-8 without a byte order mark.
            Assert.Equal(Encoding.UTF8.GetBytes("текст"), await FileAsync.ReadAllBytesAsync(file, CancellationToken.None));
        }
        finally
        {
            File.Delete(file);
        }
    }

    [Fact]
    public void GetArgument_ChecksIndexAndType()
    {
        var arguments = new CommandArguments(new ConnectionSettings()) { Arguments = new object[] { 5, "x" } };
        Assert.Equal("x", arguments.GetArgument<string>(1));
        // Index 2 of two arguments throws with the count; reading the int 5 as long throws with
        // its type instead of converting.
        Assert.Contains("Всего аргументов 2", Assert.Throws<ArgumentException>(() => arguments.GetArgument(2)).Message);
        Assert.Contains("типа System.Int32", Assert.Throws<ArgumentException>(() => arguments.GetArgument<long>(0)).Message);
    }

    [Fact]
    public void GetChecked_KeepsOnlyCheckedRows()
    {
        var ds = new DataSet();
        var table = ds.Tables.Add("T");
        table.Columns.Add("CHECK", typeof(bool));
        table.Rows.Add(true);
        table.Rows.Add(false);
        table.Rows.Add(DBNull.Value);
        // Only true rows are kept; false and DBNull rows are dropped.
        Assert.Equal(1, ds.GetChecked("CHECK").Tables["T"].Rows.Count);
    }

    [Fact]
    public void LogicError_IsCutFromMarkersToFirstLine()
    {
        // The message after the #MSG# marker is cut at its first line break.
        var exception = new Exception("Fault #MSG#Запись не найдена\r\n at X");
        Assert.True(exception.IsExceptionOfLogic());
        Assert.Equal("Запись не найдена", exception.GetMessageOfLogicError());
    }

    [Fact]
    public void CertificateException_NamesSerialNumber()
    {
        var exception = new Allabex.SMEV.Utils.Exceptions.CertificateException(Allabex.SMEV.Utils.Exceptions.CertificateError.NotFound, "01AB", null);
        // The message ends with the given serial number.
        Assert.Equal("Не найден или не указан сертификат. Серийный номер: 01AB.", exception.Message);
    }
}
