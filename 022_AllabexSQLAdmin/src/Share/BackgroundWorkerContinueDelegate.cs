namespace Allabex.SQLAdmin.Share
{
	/// <summary>
	/// Спрашивает, продолжать ли выполнение запроса; false - прервать.
	/// </summary>
	public delegate bool BackgroundWorkerContinueDelegate();
}
