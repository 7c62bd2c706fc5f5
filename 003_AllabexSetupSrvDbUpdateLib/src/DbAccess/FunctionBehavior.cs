/*
 * The shown code uses this two-valued switch only in IsRunnedOnServerAsync.
 */
namespace Allabex.SetupSrv.DbUpdate.Lib.DbAccess
{
	public enum FunctionBehavior
	{
		InitializeAndRet = 0,
		Ret = 1
	}
}
