namespace Allabex.SMEV.Utils;

/// <summary>
/// Makes the logger of one session: its logs go under logStorePath, its working files under
/// tempStorePath.
/// </summary>
public delegate SessionLogger SessionLoggerFactory(string logStorePath, string tempStorePath);
