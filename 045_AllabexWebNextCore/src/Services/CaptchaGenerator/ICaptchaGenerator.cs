namespace Allabex.WebNext.Core.Services.CaptchaGenerator;
/// <summary>
/// The returned bytes are expected to be a PNG image.
/// </summary>
public interface ICaptchaGenerator
{
    /// <summary>
    /// Сгенерировать объект captcha по входному коду, в качестве выходного значения фильтра ожидаем изображение png
    /// </summary>
    /// <param name="code">Код captcha</param>
    /// <returns></returns>
    byte[] GetCaptcha(string code);
}
