using Allabex.IdentityModel;
using Allabex.WebNext.Core.Dto;
using Allabex.WebNext.Core.Dto.Request;
using Allabex.WebNext.Core.Services.CaptchaGenerator;
using Microsoft.AspNetCore.Authorization;
using Microsoft.Extensions.Logging;
using Allabex.IdentityModel.Extensions;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Security.Cryptography;

namespace Allabex.WebNext.Core.Controllers
{
  /// <summary>
  /// Контроллер для работы с Captch
  /// </summary>
  public class CaptchaController : BaseController
	{
		readonly ICaptchaGenerator m_captchaGenerator;

		/// <summary>
		/// Контроллер для работы с Captch
		/// </summary>
		/// <param name="captchaGenerator"></param>
		/// <param name="loggerFactory"></param>
		/// <param name="userSessionAccessor"></param>
		public CaptchaController(
			ICaptchaGenerator captchaGenerator,
			ILoggerFactory loggerFactory, IUserSessionAccessor userSessionAccessor)
			: base(loggerFactory, userSessionAccessor)
		{
			// The generator only draws the picture; the expected text is chosen and stored by this
			// controller.
			m_captchaGenerator = captchaGenerator;
		}

		/// <summary>
		/// Получить каптчу для авторизации
		/// </summary>
		/// <param name="requestDto"></param>
		/// <returns></returns>
		[HttpGet,HttpPost]
    [AllowAnonymous]
		public IActionResult GetCaptcha([FromBody] CaptchaRequestDto requestDto)
		{
			if (!ModelState.IsValid)
				return ModelStateError();
			// The session key is built from the login, so without one there is nothing to store
			// the code under.
			if (string.IsNullOrEmpty(requestDto.Login))
				return BadRequest();
			using var rng = RandomNumberGenerator.Create();
			var bytes = new byte[4];
			// Four bytes from the cryptographic generator give 2^32 possible codes.
			rng.GetBytes(bytes);
			// BitConverter writes hex pairs joined by dashes, so removing them leaves eight
			// uppercase hex characters, for example bytes 0x1A,0x2B,0x3C,0x4D give "1A2B3C4D".
			var readableText = BitConverter.ToString(bytes).Replace("-", "");
			var imageBinary = m_captchaGenerator.GetCaptcha(readableText);
			// The expected text lives only in the server session; asking again for the same login
			// and profile overwrites the earlier code.
			HttpContext.Session.SetString(CaptchaKey(requestDto.Login, requestDto.Profile), readableText);
			return File(imageBinary, "image/jpg");
		}

		/// <summary>
		/// Проверить каптчу, вернуть пустую строку если каптча верна или текст ошибки, если каптча неверна
		/// </summary>
		/// <param name="requestDto"></param>
		/// <returns></returns>
		public ActionResult < CaptchaResponseDto > CheckCaptcha([FromBody] CaptchaRequestDto requestDto)
		{
			if (!ModelState.IsValid)
				return ModelStateError();
			var login = requestDto.Login;
			var profile = requestDto.Profile;
			var code = requestDto.Code;
			if (string.IsNullOrEmpty(login))
				return BadRequest();
			// An empty code is rejected here, so an empty entry never reaches the comparison.
			if (string.IsNullOrEmpty(code))
				return BadRequest();
			// An empty string means success and any other text is the message shown to the user.
			var errorMessage = CheckCaptchaResult(login, code, profile);
			return string.IsNullOrEmpty(errorMessage)
				? ProxyStoreResponse<string, CaptchaResponseDto>.CreateSuccessResponse()
				: ProxyStoreResponse<string, CaptchaResponseDto>.CreateErrorResponse(errorMessage);
		}

		/// <summary>
		/// Проверить каптчу для авторизации, вернуть пустую строку если каптча верна или текст ошибки, если каптча неверна 
		/// </summary>
		/// <param name="login"></param>
		/// <param name="code"></param>
		/// <param name="profile"></param>
		/// <returns></returns>
		protected string CheckCaptchaResult(string login, string code, string profile = null)
		{
			var key = CaptchaKey(login, profile);
			// With no picture requested in this session GetString yields null, which never equals
			// a non-empty code.
			var validCaptcha = HttpContext.Session.GetString(key);
			// The comparison is exact and case-sensitive, so lowercase input of the uppercase hex
			// text fails.
			if (!string.Equals(validCaptcha, code, StringComparison.InvariantCulture))
				return LocalizableResources.CaptchaController_CheckCaptchaResult_Вы_ввели_неверный_код_с_картинки__повторите_процедуру_;
			HttpContext.Session.Remove(key);
			return string.Empty;
		}

		static string CaptchaKey(string login, string profile = null)
		{
			// A null profile adds nothing, so login "ivan" with no profile gives the key
			// "ivan_rpc"; issuing and checking must pass the same login and profile.
			return login + profile + @"_rpc";
		}
	}
}
