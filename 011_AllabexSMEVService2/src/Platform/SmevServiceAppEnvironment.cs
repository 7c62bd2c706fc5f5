/*
 * Supplies the web application environment for the SMEV service: it reports the SMEVService
 * application type and takes its application data path from the injected SmevServicePath.
 */
using Allabex.Core;
using Allabex.Webservice.Lib;
using Microsoft.AspNetCore.Hosting;

namespace Allabex.SMEV.Service2.Platform
{
	public class SmevServiceAppEnvironment : BaseWebAppEnvironment
	{
		private readonly SmevServicePath m_smevServicePath;

		public SmevServiceAppEnvironment(
			IWebHostEnvironment webHostEnvironment,
			SmevServicePath smevServicePath)
			: base(webHostEnvironment)
		{
			m_smevServicePath = smevServicePath;
		}

		public override ApplicationType ApplicationType => ApplicationType.SMEVService;
		public override string AppDataPath => m_smevServicePath.ApplicationDataPath;
	}
}
