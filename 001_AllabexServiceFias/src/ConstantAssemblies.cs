/*
 * Holds fixed version strings; VERSION is the one both API controllers return under "version".
 */
using Microsoft.Extensions.Configuration;
using Allabex.ServiceFias.Data;
using NalogFiasService;

namespace Allabex.ServiceFias
{
    public static class ConstantAssemblies
    {
        public const string VERSION = "1.0.1";
        public const string FILE_VERSION = "1.0.0";
        public const string FOLDER_VERSION = "1.0.0";
    }
}
