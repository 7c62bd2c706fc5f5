/*
 * Maps bundle entry names to web paths using manifest.json in the .bundler folder under the web
 * root's output directory. Each listed source is prefixed with the path base and the output
 * directory. The manifest is loaded in the constructor and reloaded when the file changes. A
 * reload comes either from a registered change callback or, for tokens that cannot raise
 * callbacks, from the HasChanged check in GetEntry. Reloads are serialized by a lock.
 */
using Allabex.WebNext.Core.Configuration;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.FileProviders;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Microsoft.Extensions.Primitives;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Threading;

namespace Allabex.WebNext.Core.Services.NextBundlerManifest
{
    public class NextBundlerManifest : INextBundlerManifest, IDisposable
    {
        private readonly ILogger<NextBundlerManifest> m_logger;
        private IChangeToken m_changeToken;
        private IDisposable m_changeTokenDispose;
        private readonly object m_reloadLock = new object();
        private readonly PhysicalFileProvider m_fileProvider;
        /// <summary>
        /// Replaced as a whole on each load rather than changed in place, so a concurrent GetEntry
        /// reads either the old map or the new one.
        /// </summary>
        private IReadOnlyDictionary<string, string> m_chunks;
        private readonly string m_pathBase;
        private readonly string m_outputDir;

        public NextBundlerManifest(
            ILogger<NextBundlerManifest> logger,
            IOptions<PathBaseOptions> pathBaseOptions,
            IOptions<NextBundlerOptions> bundlerOptions,
            IWebHostEnvironment environment)
        {
            m_logger = logger;
            m_pathBase = pathBaseOptions.Value.PathBase;
            m_outputDir = bundlerOptions.Value.OutputDir;

            // инициализируем провайдея файлов из манифеста
            string manifestDir = Path.Combine(environment.WebRootPath, m_outputDir, ".bundler");
            m_fileProvider = new PhysicalFileProvider(manifestDir);

            InitializeManifest();
        }

        /// <summary>
        /// Путь до главного скрипта
        /// </summary>
        public string MainScriptEntry => GetEntry("next-app-entry.js");

        /// <summary>
        /// Путь до главного стиля
        /// </summary>
        public string MainStyleEntry => GetEntry("next-app-entry.css");

        /// <summary>
        /// Путь до дополнительных скриптов по пути entryName
        /// </summary>
        public string GetEntry(string entryName)
        {
            // The token stays null until a manifest has been found and watched, so no reload is
            // attempted from here before that.
            if (m_changeToken?.HasChanged ?? false)
            {
                OnManifestChanged();
            }

            // A missing key leaves result null, so the caller gets null after the error is logged.
            if (!Entries.TryGetValue(entryName, out var result))
            {
                m_logger.LogError($"entry \"{entryName}\" not found!");
            }

            return result;
        }

        private IReadOnlyDictionary<string, string> Entries
        {
            get => m_chunks;
            set
            {
                // ключом идет относительный путь, а значение - полность относительного веб-приложения
                var newValues = new Dictionary<string, string>();

                foreach (var (entry, tagHelpersBundles) in value)
                {
                    string key = entry;
                    string source = tagHelpersBundles;
                    // Avoids a doubled slash at the root: output dir "dist" and source "/main.js"
                    // give "/dist/main.js" for path base "/" and "/app/dist/main.js" for "/app".
                    string bundleLink = m_pathBase == "/"
                      ? $"{m_pathBase}{m_outputDir}{source}"
                      : $"{m_pathBase}/{m_outputDir}{source}";

                    newValues.Add(key, bundleLink);
                }

                m_chunks = newValues;
            }
        }

        private void InitializeManifest()
        {
            const string MANIFEST_FILE = "manifest.json";
            IFileInfo fileInfo = m_fileProvider.GetFileInfo(MANIFEST_FILE);

            // Releases the callback registered by the previous load before watching again, so
            // repeated reloads do not stack callbacks.
            m_changeTokenDispose?.Dispose();

            // With no manifest the map becomes empty, so every lookup logs an error.
            if (!fileInfo.Exists)
            {
                Entries = new Dictionary<string, string>();
                return;
            }
            
            using Stream readStream = fileInfo.CreateReadStream();
            // Expects a flat JSON object that maps each entry name to its source path.
            Entries = JsonSerializer.Deserialize<IReadOnlyDictionary<string, string>>(
              readStream,
              new JsonSerializerOptions
              {
                  PropertyNameCaseInsensitive = true,
              });
            
            // конфигурируем автоматическое отслеживание изменения манифеста
            m_changeToken = m_fileProvider.Watch(MANIFEST_FILE);

            // If the token cannot raise callbacks, nothing is registered and the HasChanged check
            // in GetEntry triggers the reload instead.
            if (m_changeToken.ActiveChangeCallbacks)
            {
                m_changeTokenDispose = m_changeToken.RegisterChangeCallback(_ => OnManifestChanged(), null);
            }
        }

        private void OnManifestChanged()
        {
            // A reload already running on another thread reads the file afresh, so this one is skipped.
            if (!Monitor.TryEnter(m_reloadLock))
            {
                return;
            }

            try
            {
                // watching can cause this twice, but that's OK
                m_logger.LogDebug($"Manifest change detected!");

                // повторная инициализация при изменении
                InitializeManifest();
            }
            finally
            {
                // Released in finally, so a failed read or parse does not block every later
                // reload.
                Monitor.Exit(m_reloadLock);
            }
        }

        public void Dispose()
        {
            // Stops file watching through the provider, then drops the last callback registration.
            m_fileProvider.Dispose();
            m_changeTokenDispose?.Dispose();
        }
    }
}
