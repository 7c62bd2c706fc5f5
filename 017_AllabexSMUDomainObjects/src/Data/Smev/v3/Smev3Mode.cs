namespace Allabex.SMU.DomainObjects.Data.Smev.v3
{
	#region using directives

	using System;

	#endregion

	/// <summary>
	/// Numbering starts at 1, so a zero cast from stored data matches no member; LastRequestData
	/// uses TestEnv when the value is null.
	/// </summary>
	[Serializable]
	public enum Smev3Mode
	{
		/// <summary> Тестовый контур </summary>
		TestEnv = 1,

		/// <summary> Боевой контур, в котором можно отправлять тестовые запросы </summary>
		ProdEnvTestMsg = 2,

		/// <summary> Боевой контур </summary>
		ProdEnv = 3,

		/// <summary> The name Smev3Nastr gives the production environment </summary>
		Prod = ProdEnv,
		/// <summary> The names the SMEV sync service gives the test and production environments </summary>
		Test = TestEnv,
		Production = ProdEnv,

		/// <summary> Exchange for the FTS summary (Smev3Nastr: the production addresses and FTP credentials) </summary>
		FtsSvod = 4
	}
}
