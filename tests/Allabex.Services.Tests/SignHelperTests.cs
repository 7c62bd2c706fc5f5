using System.Text;
using Allabex.AuthenticationService.ESIA.Helpers;
using Allabex.CryptoModule.Lib;
using Microsoft.Extensions.Logging.Abstractions;
using Xunit;

namespace Allabex.Services.Tests;

public class SignHelperTests
{
    [Theory]
    [InlineData("login", true)]     // a signature of the data
    [InlineData("other", false)]    // a signature of other data: the module says invalid
    [InlineData(null, false)]       // no base64: the module reports an error
    public void CheckSignVerifiesTheSignatureOfTheData(string signedData, bool expected)
    {
        var signature = signedData == null ? "не подпись" : SignatureModule.Sign(Encoding.UTF8.GetBytes(signedData));
        ISignHelper helper = new SignHelperDefault(NullLogger<SignHelperDefault>.Instance);
        Assert.Equal(expected, helper.CheckSign(signature));
    }
}
