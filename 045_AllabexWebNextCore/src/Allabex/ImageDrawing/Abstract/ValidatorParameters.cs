namespace Allabex.ImageDrawing.Abstract
{
    /// <summary>
    /// What a scan validator is made with (the images list's factory of validators takes it); the images
    /// list reads none of it.
    /// </summary>
    public class ValidatorParameters
    {
    }
}
