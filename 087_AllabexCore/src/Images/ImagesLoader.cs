using System;
using Allabex.Core.Data;

namespace Allabex.Core.Images
{
    /// <summary>
    /// Makes the file loader of the images store.
    /// </summary>
    public static class ImagesLoader
    {
        /// <summary>
        /// The loader of the images store the arguments reach, or null with the reason in
        /// <paramref name="errorMessage"/>. The store is the database itself: the application server
        /// (<paramref name="useAppServer"/>, <paramref name="appServer"/>, <paramref name="credentials"/>)
        /// and the images list adapter are not needed for it.
        /// </summary>
        public static FileLoader GetSafe(CommandArguments arguments, bool useAppServer, string appServer, object credentials,
            object imagesListAdapter, out string errorMessage)
        {
            errorMessage = null;
            if (arguments == null || arguments.ConnectionSettings == null)
            {
                errorMessage = "Не указаны параметры подключения к хранилищу файлов";
                return null;
            }
            return new FileLoader(arguments);
        }
    }
}
