using System;

namespace Allabex.Images.FileLoader.Exceptions
{
    /// <summary>
    /// A file loader was given settings it cannot work with.
    /// </summary>
    public class ImgStorageConfiguringException : Exception
    {
        public ImgStorageConfiguringException(string message) : base(message)
        {
        }
    }
}
