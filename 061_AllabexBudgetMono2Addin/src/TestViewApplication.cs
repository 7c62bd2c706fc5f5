/*
 * Runs TestView as a standalone application. Version-file and licensing checks are switched off,
 * and authentication is marked as passed without a prompt. At startup ITestView is registered to
 * TestView, and RunMainForm resolves that view and opens it as a child of a main frame.
 */
using Allabex.Core;
using Allabex.Core.Configuration;
using Allabex.Core.Views;
using Allabex.Core.Views.UI;
using Allabex.Core.MonoViews.UI.Abstract;
using Allabex.Core.Views.Objects;
using Allabex.Core.Views.Abstract;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.MonoViews;
using Allabex.Core.Views.UI.MainForm;
using ViewProvider = Allabex.Core.Views.Abstract.ViewProvider;

namespace Allabex.Budget.Mono2.Addin
{
	public class TestViewApplication: MonoApplication<SystemSettings, PlatformConfigSection>
	{
		public override string ApplicationName
		{
			get { return "Тестовое приложение"; }
		}

		protected override string ComplexName
		{
			get {return null;}
		}
		
		protected override string MainFormText
		{
			get { return MakeMainFormText(ApplicationName); }
		}
		

		public TestViewApplication()
		{
		}

		public override ApplicationContextState.ProjectNumbers GetProjectNumber()
		{
			return (ApplicationContextState.ProjectNumbers) 0x7FFFFF00;
		}
		
		protected override void OnInitApplicationContext()
		{
			ApplicationContext.VersionFileName = string.Empty;
			ApplicationContext.UseLicensing = false;
		}

		protected override void InitUpdate()
		{
		}


		protected override void RegisterStartUpPresenters()
		{
			base.RegisterStartUpPresenters();
			// This mapping lets ResolveView<ITestView> in RunMainForm produce a TestView.
			ViewProvider.RegisterView<ITestView, TestView>();
		}

		protected override void OnMainFormClosing(object sender, ClosingEventArgs e)
		{
			// After-closing handling fires only while the application is running and the close has
			// not been cancelled.
			if (ApplicationState.IsRunning
				&& !e.Cancel)
				FireAfterClosing(e);
		}

		public override void BuildGUI()
		{
		}

		protected override void Authenticate()
		{
			ApplicationState.IsAuthenticated = true;
		}

		protected override void RunMainForm()
		{
			var fo = ViewProvider.ResolveView<ITestView>();
			var frameContext = new FrameContext(FrameType.Main);
			frameContext.ViewShowMode = ViewShowMode.Child;
			// The view opens in a main-type frame with child show mode.
			DesktopViewExtender.Open(fo,frameContext);
		}
	}
}
