using System.Text.Json;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.FileProviders;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Primitives;

namespace Allabex.Vite.Manifest;

/// <summary>
/// Represents a Vite manifest. In the production environment, it uses this to build
/// the dependency graph and generate the resulting view.
/// </summary>
public class ViteManifest : IViteManifest, IDisposable
{
    /// <summary>
    /// Gets the Vite manifest options configuration data. Such as the 
    /// manifest path and the base directory for the Vite manifest.
    /// </summary>
    public ViteManifestOptions ViteManifestOptions { get; }

    /// <summary>
    /// The logger used for logging diagnostic messages in the <see cref="ViteManifest"/> 
    /// service.
    /// </summary>
    private readonly ILogger<ViteManifest> m_logger;

    /// <summary>
    /// The base path to the manifest file.
    /// </summary>
    private readonly string m_basePath;

    /// <summary>
    /// Monitor the underlying Vite manifest file for changes and update 
    /// the <see cref="m_chunks"/> instance.
    /// </summary>
    private readonly PhysicalFileProvider m_fileProvider;

    /// <summary>
    /// Monitors the watcher on the Vite manifest file.
    /// </summary>
    private IChangeToken m_changeToken;

    /// <summary>
    /// Used to dispose of the watcher when the class is disposed.
    /// </summary>
    private IDisposable m_changeTokenDispose;

    /// <summary>
    /// A read-only dictionary of chunk keys to their corresponding <see cref="ViteChunk"/> 
    /// instances.
    /// </summary>
    private IReadOnlyDictionary<string, ViteChunk> m_chunks;

    /// <summary>
    /// Additional json serializer options. 
    /// </summary>
    private readonly JsonSerializerOptions m_serializerOptions =
        new JsonSerializerOptions { PropertyNameCaseInsensitive = true };

    /// <summary>
    /// Serializes manifest reloads.
    /// </summary>
    private readonly object m_reloadLock = new object();

    /// <summary>
    /// Initializes a new instance of the <see cref="ViteManifest"/> class.
    /// </summary>
    /// <param name="options">The configuration options for Vite manifest.</param>
    /// <param name="loggerFactory">The logger factory to create a logger for this service.</param>
    /// <param name="environment">The web host environment, used to resolve file paths.</param>
    public ViteManifest(
        ViteManifestOptions options,
        ILoggerFactory loggerFactory,
        IWebHostEnvironment environment)
    {
        m_logger = loggerFactory.CreateLogger<ViteManifest>();

        ViteManifestOptions = options;
        m_basePath = options.BaseDirname;

        // The file provider is rooted at the web root joined with BaseDirname, so ManifestPath is
        // relative to that directory. A null BaseDirname roots it at the web root itself.
        var basePath = Path.Combine(environment.WebRootPath, m_basePath ?? string.Empty);

        m_fileProvider = new PhysicalFileProvider(basePath);

        InitializeViteManifest();
    }

    /// <summary>
    /// Initializes the Vite manifest instance, reading the configuration
    /// file and setting up a file watcher.
    /// </summary>
    private void InitializeViteManifest()
    {
        var path = ViteManifestOptions.ManifestPath;
        // With default options this looks for ".vite/manifest.json" under the root above.
        var file = m_fileProvider.GetFileInfo(path);

        // Try fallback without `.vite/`
        if (!file.Exists && path.StartsWith(".vite", StringComparison.InvariantCultureIgnoreCase))
        {
            // Work-around VITE/Svelte Kit
            m_logger.LogWarning(
                "Manifest file `.vite/manifest.json` not found. "
                    + "Search without prefix `.vite`");

            // A manifest written to the output root instead of under ".vite" is found by retrying
            // with the bare file name.
            var fileName = Path.GetFileName(path);
            file = m_fileProvider.GetFileInfo(fileName);
            path = fileName;
        }

        // Any earlier change callback is released before a new one may be registered, so reloading
        // does not stack callbacks.
        m_changeTokenDispose?.Dispose();

        if (file.Exists)
        {
            using var stream = file.CreateReadStream();

            // Case-insensitive matching maps the manifest's camelCase keys such as "isEntry" and
            // "dynamicImports" onto the Pascal-case properties.
            m_chunks = JsonSerializer.Deserialize<IReadOnlyDictionary<string, ViteChunk>>(
                stream,
                m_serializerOptions);

            // A change token fires only once, so a fresh one is taken on every load to catch later
            // edits.
            m_changeToken = m_fileProvider.Watch(path);

            // When the token cannot push callbacks, changes are still picked up by the HasChanged
            // check in the indexer.
            if (m_changeToken.ActiveChangeCallbacks)
            {
                m_changeTokenDispose = m_changeToken.RegisterChangeCallback(_ =>
                {
                    // File is changed externally
                    // evict and initialize the new changes to the file.
                    OnManifestChanged();
                }, null);
            }
        }
        else
        {
            m_logger.LogError(
                "Manifest file `.vite/manifest.json` not found.");
            // A missing manifest leaves an empty dictionary, so lookups log and return null
            // instead of throwing.
            m_chunks = new Dictionary<string, ViteChunk>();
        }
    }

    /// <summary>
    /// Gets a <see cref="IViteChunk"/> representing meta data information for the key given.
    /// </summary>
    /// <param name="key">The key or chunkname to retrieve meta data information for.</param>
    /// <returns>
    /// The <see cref="IViteChunk"/> that corresponds to the specified key.
    /// </returns>
    public IViteChunk this[string key]
    {
        get
        {
            // A flagged change triggers a reload on access, before the lookup runs.
            if (m_changeToken?.HasChanged ?? false)
            {
                OnManifestChanged();
            }

            if (!string.IsNullOrEmpty(m_basePath))
            {
                // Keys may carry the base directory prefix. With BaseDirname "dist",
                // "dist/src/main.ts" is looked up as "src/main.ts".
                var basePath = m_basePath.Trim('/');

                if (key.StartsWith(basePath + "/", StringComparison.InvariantCultureIgnoreCase))
                {
                    key = key[basePath.Length..].TrimStart('/');
                }
            }

            // An unknown key is logged and null is returned, so callers must handle null.
            if (!m_chunks.TryGetValue(key, out var chunk))
            {
                m_logger.LogWarning("The chunk `" + key + "` was not found.");
            }

            return chunk;
        }
    }

    /// <summary>
    /// Determines whether the specified Vite chunk key exists in the chunk dictionary.
    /// </summary>
    /// <param name="key">The key to check.</param>
    /// <returns><c>true</c> if the key exists; otherwise, <c>false</c>.</returns>
    bool IViteManifest.ContainsKey(string key)
    {
        // Unlike the indexer, this neither strips the base directory prefix nor checks for a
        // reload.
        return m_chunks.ContainsKey(key);
    }

    /// <summary>
    /// Returns a collection of chunk keys stored in the <see cref="m_chunks"/> dictionary.
    /// </summary>
    IEnumerable<string> IViteManifest.Keys => m_chunks.Keys;
    
    /// <summary>
    /// Handles changes to the Vite manifest file by logging the change and 
    /// reinitializing the manifest.
    /// </summary>
    private void OnManifestChanged()
    {
        // A reload already under way is not waited for: it releases the earlier change callback, which
        // waits for that callback to end, so a callback waiting here would deadlock. A change skipped
        // here leaves its token flagged, and the indexer's check reloads then.
        if (!Monitor.TryEnter(m_reloadLock))
        {
            return;
        }

        try
        {
            m_logger.LogInformation("Detected manifest change. Refreshing...");
            InitializeViteManifest();
        }
        finally
        {
            Monitor.Exit(m_reloadLock);
        }
    }

    /// <summary>
    /// Disposes resources held by the <see cref="ViteManifest"/> instance, including 
    /// the file watcher.
    /// </summary>
    public void Dispose()
    {
        // The callback registration is released before the provider that raises it is disposed.
        m_changeTokenDispose?.Dispose();
        m_fileProvider?.Dispose();
    }
}
