/*
 * Abstract base type for the providers the Serilog extractor returns.
 */
using System;

namespace Allabex.Logging.Providers
{
    public abstract class BaseLogProvider
    {
        public abstract void SelectLogs(string destinationPath, DateTime date, string id);
    }
}
