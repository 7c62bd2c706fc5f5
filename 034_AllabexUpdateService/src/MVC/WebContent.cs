/*
 * Holds app-relative ("~/") folder paths for stylesheets, scripts, images and icons, with defaults
 * set in the constructor. The properties are virtual, so a subclass can supply other locations.
 */
namespace Allabex.UpdateService.MVC
{
	public class WebContent
	{
		private string _cssPath;
		private string _jsPath;
		private string _imgPath;
		private string _icoPath;

		public WebContent()
		{
			CssPath = "~/Content";
			JsPath = "~/Content/Js";
			ImgPath = "~/Content/Images";
			// Icons default to the same folder as images.
			IcoPath = "~/Content/Images";
		}

		public virtual string CssPath
		{
			get { return _cssPath; }
			set { _cssPath = value; }
		}

		public virtual string JsPath
		{
			get { return _jsPath; }
			set { _jsPath = value; }
		}

		public virtual string ImgPath
		{
			get { return _imgPath; }
			set { _imgPath = value; }
		}

		public virtual string IcoPath
		{
			get { return _icoPath; }
			set { _icoPath = value; }
		}
	}
}
