using System;
using System.Net;
using System.Text;
using System.Web.Mvc;
using System.Web.Security;

namespace Allabex.UpdateService.MVC.Controllers
{
	/// <summary>
	/// Administration of the folder of updates over HTTP (updateservice.ashx/Admin/{Action}):
	/// admin login, creating and deleting applications and versions, and uploading a version as a
	/// zip package.
	/// </summary>
	public class AdminController : AsyncMvcControllerBase
	{
		private UpdateService service;
		private IAdminManager adminManager;

		public static string ControllerName
		{
			get { return "Admin"; }
		}

		public static string DefaultActionName
		{
			get { return "DefaultPage"; }
		}

		public AdminController()
			: this(UpdateService.DefaultInstance, AdminManager.DefaultInstance)
		{
		}

		public AdminController(UpdateService service, IAdminManager adminManager)
		{
			if (service == null)
				throw new ArgumentNullException("service");
			if (adminManager == null)
				throw new ArgumentNullException("adminManager");

			this.service = service;
			this.adminManager = adminManager;
		}

		protected override string GetControllerName()
		{
			return AdminController.ControllerName;
		}

		[AcceptVerbs(HttpVerbs.Get)]
		public ActionResult DefaultPage()
		{
			return Content(string.Format("Сервис обновлений, администрирование, версия: {0}", service.GetServiceVersion()), "text/plain; charset=utf-8", Encoding.UTF8);
		}

		/// <summary>
		/// Signs the administrator in (forms cookie); 403 with the reason when administration is
		/// off, locked, or the name or password is wrong.
		/// </summary>
		[AcceptVerbs(HttpVerbs.Post)]
		public ActionResult Login(string userName, string password)
		{
			string error;
			if (!adminManager.IsAdminEnabled(out error) || adminManager.IsAdminLocked(out error) ||
				!adminManager.TryAdminLogin(userName ?? "", password ?? "", out error))
			{
				FormsAuthentication.SignOut();
				return new HttpStatusResult(HttpStatusCode.Forbidden, error);
			}

			FormsAuthentication.SetAuthCookie(userName, false);
			return null;
		}

		[AcceptVerbs(HttpVerbs.Get | HttpVerbs.Post)]
		public ActionResult Logout()
		{
			FormsAuthentication.SignOut();
			return null;
		}

		[AdminAccess]
		[AcceptVerbs(HttpVerbs.Post)]
		public void CreateApp(string appName)
		{
			service.CreateApp(appName);
		}

		[AdminAccess]
		[AcceptVerbs(HttpVerbs.Post)]
		public void DeleteApp(string appName)
		{
			service.DeleteApp(appName);
		}

		[AdminAccess]
		[AcceptVerbs(HttpVerbs.Post)]
		public void DeleteVersion(string appName, string version)
		{
			service.DeleteVersion(appName, version);
		}

		/// <summary>
		/// Sets up a version from a zip package: the first posted file, else the request body.
		/// </summary>
		[AdminAccess]
		[AcceptVerbs(HttpVerbs.Post)]
		public void UploadVersion(string appName, string version)
		{
			var input = Request.Files.Count > 0 ? Request.Files[0].InputStream : Request.InputStream;
			service.SetupVersionPackage(appName, version, input);
		}
	}
}
