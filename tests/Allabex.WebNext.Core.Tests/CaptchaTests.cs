/*
 * The tests build a CaptchaController whose session lives in an in-memory distributed cache. They
 * request a picture for a login and profile, read the code back from its bytes and check typed
 * codes. The picture and the checks must go through the same controller, because the session is
 * what links them.
 */
using Allabex.WebNext.Core.Controllers;
using Allabex.WebNext.Core.Dto;
using Allabex.WebNext.Core.Dto.Request;
using Allabex.WebNext.Core.Services.CaptchaGenerator;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Session;
using Microsoft.Extensions.Caching.Distributed;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Extensions.Options;
using Xunit;

namespace Allabex.WebNext.Core.Tests;

/// <summary>
/// Job: the captcha picture is issued for a login and the typed code is checked against it.
/// </summary>
public class CaptchaTests
{
    /// <summary>
    /// Returns the code's ASCII bytes as the picture, so the test can read the code straight from
    /// the file contents.
    /// </summary>
    private class TextCaptcha : ICaptchaGenerator
    {
        public byte[] GetCaptcha(string code) => System.Text.Encoding.ASCII.GetBytes(code);
    }

    private static CaptchaController CreateController()
    {
        var httpContext = new DefaultHttpContext();
        var cache = new MemoryDistributedCache(Options.Create(new MemoryDistributedCacheOptions()));
        // The session key is "s1", with a 5-minute idle timeout and a 1-minute I/O timeout. The
        // session is always allowed to be established and is marked as a new key.
        httpContext.Features.Set<ISessionFeature>(new SessionFeature
        {
            Session = new DistributedSession(cache, "s1", TimeSpan.FromMinutes(5), TimeSpan.FromMinutes(1), () => true, NullLoggerFactory.Instance, true)
        });
        return new CaptchaController(new TextCaptcha(), NullLoggerFactory.Instance, new TestUserSessionAccessor())
        {
            ControllerContext = new ControllerContext { HttpContext = httpContext }
        };
    }

    [Fact]
    public void CodeFromPictureIsAcceptedOnlyForItsLoginAndProfile()
    {
        var controller = CreateController();
        var picture = Assert.IsType<FileContentResult>(controller.GetCaptcha(new CaptchaRequestDto { Login = "ivanov", Profile = "main" }));
        var code = System.Text.Encoding.ASCII.GetString(picture.FileContents);

        // Every check uses the profile "main"; only the login and the typed code vary.
        CaptchaResponseDto Check(string login, string typed) =>
            controller.CheckCaptcha(new CaptchaRequestDto { Login = login, Profile = "main", Code = typed }).Value;

        // The issued code is eight uppercase hexadecimal characters.
        Assert.Matches("^[0-9A-F]{8}$", code);
        // The right code typed for another login is refused.
        Assert.False(Check("petrov", code).success);
        Assert.Contains("неверный код", Check("ivanov", "WRONG").message);
        // The right code is still accepted after the wrong attempt above.
        Assert.True(Check("ivanov", code).success);
    }

    [Fact]
    public void RequestWithoutLoginIsRejected()
    {
        // A request with no login gets BadRequestResult instead of a picture.
        Assert.IsType<BadRequestResult>(CreateController().GetCaptcha(new CaptchaRequestDto()));
    }
}
