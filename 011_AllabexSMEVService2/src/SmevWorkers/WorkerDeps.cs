/*
 * Bundles a service path and a session logger factory into one record value.
 */
using Allabex.SMEV.Service2.Platform;
using Allabex.SMEV.Service2.SmevWorkers;
using Allabex.SMEV.Utils;

namespace Allabex.SMEV.Service2.SmevWorkers;

/// <summary>
/// Positional record, so its properties are init-only and equality compares both members.
/// </summary>
public record WorkerDeps(
    SmevServicePath SmevServicePath,
    SessionLoggerFactory SessionLoggerFactory);
