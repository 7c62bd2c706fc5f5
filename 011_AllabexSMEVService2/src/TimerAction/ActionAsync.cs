/*
 * Parameterless asynchronous callback whose returned task callers can await.
 */
namespace Allabex.SMEV.Service2.TimerAction;

public delegate Task ActionAsync();
