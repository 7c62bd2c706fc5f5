/*
 * Wires the budget client into the Mono host framework. The generic base application adds a
 * project-class model mapping, login models and a resource mapping on top of the base startup. The
 * startup extension registers views, tasks, presenters, transform elements, EOD file types, domain
 * types and four local dictionaries in InitModule, then reacts to navigator and main-menu events.
 * Tree building and presenter opening in those handlers happen only when IsMainAddin is true. The
 * concrete application fills the application context, imports connection settings from registry
 * keys on first launch, and registers bookmark sources, checkers, Oracle data access and a
 * main-form help id.
 */
using System.Reflection;

using Allabex.Meta.DomainControllers.Models.Dictionary;
using Allabex.Meta.DomainObjects.ComplexVersions;
using Allabex.Meta.MonoViews;

namespace Allabex.Budget.Mono2.Addin
{
  /// <summary>
  /// Generic base that passes both type parameters to MetaMonoApplication; the constraints require
  /// a settings type built on CustomSettings and a configuration section, both with parameterless
  /// constructors.
  /// </summary>
  public class BaseBudgetMonoApplication<TCustomSettings, TConfigurationSection> 
    : MetaMonoApplication<TCustomSettings, TConfigurationSection>
    where TCustomSettings : Core.Configuration.CustomSettings<TCustomSettings, TConfigurationSection>, new()
    where TConfigurationSection : System.Configuration.ConfigurationSection, new()
  {
    public BaseBudgetMonoApplication()
      : base()
    {
    }

    protected override void RegisterStartUpModels()
    {
      base.RegisterStartUpModels();
      // Runs after the base registrations and maps the core ProjectClassModel type to
      // BudgetProjectClassModel in SimpleModelProvider.
      Core.DomainModels.SimpleModelProvider.RegisterModel(typeof(Core.DomainObjects.ProjectClassModel), typeof(Budget.DomainControllers.Models.BudgetProjectClassModel));
      // The sign-in of the budget client (the model of the login entity).
      Core.DomainControllers.ModelProvider.RegisterModels(typeof(BudgetLoginModel).Assembly);
    }

    protected override void InitResources()
    {
      base.InitResources();
      // The "dict" to "get_dictionary" mapping is added only after the base resources are
      // initialized.
      Core.ResourceProvider.ResourceProvider.AddMapping("dict", "get_dictionary");
    }
  }

	/// <summary>
	/// Расширения Mono-клиента БКС
	/// </summary>
  [Mono.Addins.Extension]
  public class BudgetMonoStartupExtension : Core.Addins.StartupExtension
  {
    public BudgetMonoStartupExtension() : base() { }

    /// <summary>
    /// Инициализация модуля
    /// </summary>
    public override void InitModule()
    {
      // Each assembly is located through one type it contains and then reused by several
      // registries below; edmAssembly feeds presenters, brick presenters, format ids and domain
      // types.
      Assembly viewAssembly = typeof(MonoViews.UI.BudgetHierarchyView).Assembly;
      Assembly presenterAssembly = typeof(Budget.DomainControllers.Presenters.BudgetHierarchyPresenter).Assembly;
      Assembly edmAssembly = typeof(Core.EOD.DomainControllers.Models.EodModel).Assembly;

      Core.Views.Abstract.ViewProvider.RegisterViews(viewAssembly);

      // Tasks are collected from both the presenter assembly and the view assembly.
      Core.Tasks.TaskProvider.RegisterTasks(
        presenterAssembly,
        viewAssembly);

      Core.DomainControllers.Abstract.Presenters.PresenterProvider.RegisterPresenters(presenterAssembly, edmAssembly);
      // Registers WinImportPresenterExtender as a type argument, so no instance is created here.
      Core.DomainControllers.Abstract.Presenters.PresenterProvider.RegisterImportPresenterExtender<Core.EOD.DomainControllers.Presenters.WinImportPresenterExtender>();

      Core.EOD.DomainControllers.Presenters.BrickPresenterProvider.RegisterBrickPresenters(edmAssembly);

      // Transform elements come from three assemblies, core, meta and budget, each found through
      // one element type it contains.
      Core.EOD.Models.DocumentTransformer.TransformTemplate.TransformElementRegistrator.Register(
        typeof(Core.EOD.Models.DocumentTransformer.TransformTemplate.Elements.X_Clear).Assembly);
      Core.EOD.Models.DocumentTransformer.TransformTemplate.TransformElementRegistrator.Register(
        typeof(Meta.EOD.Models.DocumentTransformer.Elements.X_Dictionary).Assembly);
      Core.EOD.Models.DocumentTransformer.TransformTemplate.TransformElementRegistrator.Register(
        typeof(Budget.EOD.Models.TransformElements.X_Account).Assembly);

      // EOD file types are registered from the core assembly first, then from the budget assembly.
      Core.EOD.Models.EOD.Files.EodFileRegistrator.Register(typeof(Core.EOD.Models.EOD.Files.EODFile).Assembly);
      Core.EOD.Models.EOD.Files.EodFileRegistrator.Register(typeof(Budget.EOD.Models.EOD.Files.EodFileXmlFineReader).Assembly);

      Core.EOD.DomainControllers.Models.FormatIdModelProvider.Register(edmAssembly);

      // Sets BudgetEODDocument as the document type that EODDocumentResolver uses.
      Core.DomainObjects.OutcomeIdentifiers.EOD.EODDocumentResolver.SetEODDocumentType(typeof(Budget.EOD.Models.BudgetEODDocument));

      // Domain types are scanned from three assemblies: presenters, the IBudgetsView views
      // assembly and edmAssembly.
      Core.DomainControllers.Abstract.SimplePresenters.DomainProvider.RegisterDomainTypes(
        presenterAssembly,
        typeof(Budget.Views.IBudgetsView).Assembly,
        edmAssembly);

			// The four dictionaries here match, in the same order, the four child nodes built in
			// AddLocalDictionaryNodes; LocalDictionaryManager.InitLocalDictionaries is called for
			// them later in OnNavigatorOpened.
			LocalDictionaryManager.Dictionaries.Add(new LocalDictionaryAccountCorrOfk());
			LocalDictionaryManager.Dictionaries.Add(new LocalDictionaryBank());
			LocalDictionaryManager.Dictionaries.Add(new LocalDictionaryNote());
			LocalDictionaryManager.Dictionaries.Add(new LocalDictionaryKbkInc());

      Core.DomainModels.CacheTree.CacheTreeModel.Initialize(typeof(Budget.DomainObjects.BudgetOutcomeConstants));
    }

    /// <summary>
    /// Opens the budget hierarchy for the current user name as a non-closable background view that
    /// cannot be cancelled. Any exception is shown and logged here rather than rethrown, so the
    /// caller OnNavigatorOpening still returns normally.
    /// </summary>
    private static void BuildBudgetHierarchy()
    {
      try
      {
        var identifier = new Budget.DomainObjects.OutcomeIdentifiers.BudgetHierarchyIdentifier(Core.ApplicationContext.Current.ConnectionSettings.UserName);
        var fcntxt = new Core.Views.Abstract.ViewContext.FrameContext(Core.Views.Abstract.Frame.FrameType.View)
        {
          FrameInfo = new Core.Views.Abstract.Frame.FrameInfo.FrameInfo { Closable = false },
          ViewShowMode = Core.Views.Abstract.ViewContext.ViewShowMode.Background,
          CancelPolicy = Core.Multithreading.CancelPolicy.NoCancel
        };

        Budget.DomainControllers.Presenters.BudgetHierarchyPresenter presenter =
          Core.DomainControllers.Abstract.SimplePresenters.DomainProvider.ResolvePresenter<Budget.DomainControllers.Presenters.BudgetHierarchyPresenter>(null, identifier, fcntxt);
        // The presenter is registered as a desktop bookmark source before BeginOpen is called on
        // it.
        Core.DomainControllers.UI.Bookmarks.BookmarkItemSources.RegisterDesktopSource(presenter);

        presenter.BeginOpen();
      }
      catch (System.Exception exc)
      {
				Core.Utils.ErrorHelper.ShowAndLogError("Ошибка при построении дерева бюджетов.", exc);
      }
    }

    /// <summary>
    /// Действия, выполняемые при открытии окна навигатора
    /// </summary>
    public override void OnNavigatorOpening()
    {
      // регистрируем обработчик обновления задач документа
      Budget.DomainControllers.Tasks.DocumentsMonitorManager.RegisterSubscriber(Core.DomainControllers.Presenters.NavigatorPresenter.GetInstance());

      // Only the main addin builds the hierarchy, while the subscriber registration above runs for
      // every addin.
      if (this.IsMainAddin)
      {
        BuildBudgetHierarchy();
      }
    }

    /// <summary>
    /// Действия, выполняемые после открытия окна навигатора
    /// </summary>
    public override void OnNavigatorOpened()
    {
      // Добавляем локальные справочники
      Meta.DomainControllers.Models.Dictionary.LocalDictionaryManager.InitLocalDictionaries();
      // Local dictionaries are initialized for every addin, but navigator nodes are added only by
      // the main addin.
      if (this.IsMainAddin)
      {
        AddLocalDictionaryNodes(Core.DomainControllers.Presenters.NavigatorPresenter.GetInstance());
      }
    }

    /// <summary>
    /// Each navigator update builds a fresh local-dictionary branch and appends it again.
    /// </summary>
    public override void OnNavigatorUpdated()
    {
      if (this.IsMainAddin)
      {
        AddLocalDictionaryNodes(Core.DomainControllers.Presenters.NavigatorPresenter.GetInstance());
      }
    }

		/// <summary>
		/// For the main addin, opens the business period presenter, with a BusinessPeriodIdentifier
		/// built from true, and then the budgets presenter.
		/// </summary>
		public override void OnMainMenuOpened()
		{
			if (this.IsMainAddin)
			{
				Meta.DomainControllers.Presenters.BusinessPeriodPresenter presenter = Core.DomainControllers.Abstract.SimplePresenters.DomainProvider.ResolvePresenter<Meta.DomainControllers.Presenters.BusinessPeriodPresenter>(
					null, new Meta.DomainObjects.OutcomeIdentifiers.BusinessPeriodIdentifier(true));
				presenter.BeginOpen();
				Budget.DomainControllers.Presenters.BudgetsPresenter p = Core.DomainControllers.Abstract.SimplePresenters.DomainProvider.ResolvePresenter<Budget.DomainControllers.Presenters.BudgetsPresenter>(null);
				p.BeginOpen();
			}
		}

    /// <summary>
    /// Builds a new tree with one folder node and four dictionary child nodes, then appends it to
    /// the navigator. Each child's SelfLink is the folder's Link, "ld_folder", and each child's
    /// Link equals its RelID.
    /// </summary>
    private void AddLocalDictionaryNodes(Core.DomainControllers.Presenters.NavigatorPresenter presenter)
    {
      Core.Tree.ITree<Core.DomainObjects.Nodes.INavigationItem> tree = Core.Tree.NodeTree<Core.DomainObjects.Nodes.INavigationItem>.Provider.NewTree();
	    var dictionaryNode = new Core.DomainObjects.Nodes.NavigatorNode
	    {
		    Link = "ld_folder",
		    Name = "Локальные справочники",
		    Image = "folder",
		    SelectedImage = "folder_open",
		    Code = "FOLDER_LOCAL_DICTIONARY",
		    IsFold = true,
		    Color = "DarkGreen",
		    TextBold = true,
		    RelID = "ld_folder"
	    };
			// AddChild returns the tree node that serves as the parent for all four dictionary
			// entries.
			Core.Tree.INode<Core.DomainObjects.Nodes.INavigationItem> dictionaryItem = tree.AddChild(dictionaryNode);

		  // The folderChildren variable is reused, but each assignment creates a new NavigatorNode
		  // before it is added.
		  Core.DomainObjects.Nodes.NavigatorNode folderChildren = new Core.DomainObjects.Nodes.NavigatorNode
		  {
			  Link = "ld_account_corr_ofk",
			  SelfLink = "ld_folder",
			  Name = "Счета корреспондентов (расширенный)",
			  Image = "dict_local",
			  Code = "DICTIONARY_ACCOUNT_CORR_OFK",
			  PluginName = "Meta.Document.List",
			  RelID = "ld_account_corr_ofk"
		  };
		  dictionaryItem.AddChild(folderChildren);

		  folderChildren = new Core.DomainObjects.Nodes.NavigatorNode
		  {
			  Link = "ld_bank",
			  SelfLink = "ld_folder",
			  Name = "Банки",
			  Image = "dict_local",
			  Code = "DICTIONARY_BANK",
			  PluginName = "Meta.Document.List",
			  RelID = "ld_bank"
		  };
		  dictionaryItem.AddChild(folderChildren);

		  folderChildren = new Core.DomainObjects.Nodes.NavigatorNode
		  {
			  Link = "ld_note",
			  SelfLink = "ld_folder",
			  Name = "Примечания",
			  Image = "dict_local",
			  Code = "DICTIONARY_NOTE",
			  PluginName = "Meta.Document.List",
			  RelID = "ld_note"
		  };
		  dictionaryItem.AddChild(folderChildren);

			folderChildren = new Core.DomainObjects.Nodes.NavigatorNode
			{
				Link = "ld_kbk_inc",
				SelfLink = "ld_folder",
				Name = "БК (доходы)",
				Image = "dict_local",
				Code = "DICTIONARY_KBK_INC",
				PluginName = "Meta.Document.List",
				RelID = "ld_kbk_inc"
			};
			dictionaryItem.AddChild(folderChildren);

			// Passes null as the first argument together with the whole tree built above.
			presenter.AppendBranch(null, tree);
    }
  }

	/// <summary>
	/// Главное приложение.
	/// </summary>
	public class BudgetMonoApplication : BaseBudgetMonoApplication<Budget.Common.BudgetSettings, Budget.Common.BudgetConfigSection>
	{
		public BudgetMonoApplication() : base()
		{ }

    public override Core.ApplicationContextState.ProjectNumbers GetProjectNumber()
    {
      // Always reports the Budget project number.
      return Core.ApplicationContextState.ProjectNumbers.Budget;
    }

		/// <summary>
		/// Заполнение объекта ApplicationContext
		/// </summary>
		protected override void OnInitApplicationContext()
		{
			// Sets the version file name, turns licensing on and installs the version comparer on
			// the application context.
			ApplicationContext.VersionFileName = "Allabex.BgtBudget.DomainObjects.dll";
			ApplicationContext.UseLicensing = true;
			ApplicationContext.AppVersionComparer = new AppVersionComparer();
		}

		/// <summary>
		/// Registry settings are imported only when IsFirstLaunch is true. Shortcuts and desktop
		/// sources are set up on every launch, and the result of base.OnInit is returned.
		/// </summary>
		protected override bool OnInit()
		{
			if (Core.ApplicationContext.Current.IsFirstLaunch)
			{
				ReadAncestorSettings();
			}

      // Uses the entry assembly's file location together with two display-name strings for the
      // shortcut update.
      Core.Utils.ShortcutUtils.ChangeApplicationShortcuts(Assembly.GetEntryAssembly().Location, "Smart-Бюджет", @"Smart - Бюджет");
			RegisterDesktopSources();
			
			return base.OnInit();
		}

		/// <summary>
		/// Чтение настроек программа-предок
		/// </summary>
    private void ReadAncestorSettings()
    {
      try
      {
        // Opens a subkey under HKEY_CURRENT_USER; if it is missing, the method returns without
        // touching any settings.
        using (Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\AllaBex"))
        {
          if (rk == null)
            return;
          var localDbServers = new Core.DomainObjects.LocalItems.LocalDbServers();
          var dbservers = new System.Collections.Generic.List<string>();
          var localDatabases = new Core.DomainObjects.LocalItems.LocalDatabases();
          var databases = new System.Collections.Generic.List<string>();
          var localUsers = new Core.DomainObjects.LocalItems.LocalUsers();
          var users = new System.Collections.Generic.List<string>();
          // skipConnectionSettings is shared by the five calls, so the first subkey that has a
          // users.ini value sets server, database, user and NTLM. Later subkeys only add to the
          // three lists, which makes the call order the priority order.
          bool skipConnectionSettings = false;
          ReadAncestorSettings(rk, "IXTEREN", ref skipConnectionSettings, dbservers, databases, users);
          ReadAncestorSettings(rk, "IXTERENPos", ref skipConnectionSettings, dbservers, databases, users);
          ReadAncestorSettings(rk, "ClientKS", ref skipConnectionSettings, dbservers, databases, users);
          ReadAncestorSettings(rk, "AD", ref skipConnectionSettings, dbservers, databases, users);
          ReadAncestorSettings(rk, "Inf28", ref skipConnectionSettings, dbservers, databases, users);
          if (dbservers.Count > 0)
          {
            // Items are added in reverse order, so collected servers [A, B, C] are added as C, B,
            // A; each imported server gets the MsSql data source type.
            for (int i = dbservers.Count - 1; i >= 0; i--)
            {
              localDbServers.AddItem(new Core.DomainObjects.LocalItems.LocalDbServer
              {
                Name = dbservers[i],
                DataSourceType = (int)DbClient.DataSourceTypes.MsSql
              });
            }
            // Save is called only when at least one item was collected.
            localDbServers.Save();
          }
          if (databases.Count > 0)
          {
            for (int i = databases.Count - 1; i >= 0; i--)
            {
              // Splits at the first colon only, so "s1:db" gives Server "s1" and Name "db", and
              // "s1:a:b" gives "s1" and "a:b".
              string[] arr = databases[i].Split(new char[] { ':' }, 2);
              localDatabases.AddItem(new Core.DomainObjects.LocalItems.LocalDatabase {
                Server = arr[0], 
                Name = arr[1] 
              });
            }
            localDatabases.Save();
          }
          if (users.Count > 0)
          {
            for (int i = users.Count - 1; i >= 0; i--)
            {
              localUsers.AddItem(new Core.DomainObjects.LocalItems.LocalUser { Name = users[i] });
            }
            localUsers.Save();
          }
        }
      }
      catch (System.Exception exc)
      {
				// Errors are only logged, not shown, so OnInit continues after a failed import.
				Core.Utils.ErrorHelper.LogError("Получение настроек БКС из реестра", exc);
      }
    }
		/// <summary>
		/// Returns false when the subkey or its users.ini value is missing, and true otherwise. The
		/// value is Base64-decoded with code page 1251, and each setting is read from just after
		/// its marker up to the next '\0'.
		/// </summary>
		private bool ReadAncestorSettings(Microsoft.Win32.RegistryKey rk, string keyName, 
			ref bool skipConnectionSettings, System.Collections.Generic.ICollection<string> localDbServers, 
			System.Collections.Generic.ICollection<string> localDatabases, 
			System.Collections.Generic.ICollection<string> localUsers)
		{
			using (Microsoft.Win32.RegistryKey rkIxteren = rk.OpenSubKey(keyName))
			{
				if (rkIxteren == null)
					return false;
				string text = rkIxteren.GetValue("users.ini") as string;
				if (text == null)
					return false;
				text = Core.Utils.StringHelper.ConvertFromBase64String(text, System.Text.Encoding.GetEncoding(1251));
				// IndexOf returns -1 when the marker is absent, giving idx = -1 + 15 = 14, which
				// fails the idx >= 15 check below; a marker found at 10 gives idx 25.
				var idx = text.IndexOf("STORED_PCSERVER", System.StringComparison.Ordinal) + "STORED_PCSERVER".Length;
				if (!skipConnectionSettings)
				{
					if (idx >= "STORED_PCSERVER".Length && idx < text.Length)
					{
						// len is really the end index of the value: a value with no terminator
						// (-1) or an empty value (len == idx) is skipped.
						var len = text.IndexOf('\0', idx);
						if (len > idx)
						{
							Core.Configuration.SystemSettings.Config.Server = text.Substring(idx, len - idx);
						}
					}
					
  				idx = text.IndexOf("STORED_PCDBNAME", System.StringComparison.Ordinal) + "STORED_PCDBNAME".Length;
					if (idx >= "STORED_PCDBNAME".Length && idx < text.Length)
					{
						var len = text.IndexOf('\0', idx);
						if (len > idx)
						{
							Core.Configuration.SystemSettings.Config.DataBase = text.Substring(idx, len - idx);
						}
					}

					// Finds the marker followed by the character 5, then the next plain occurrence
					// of the marker after it; the text following that second occurrence becomes
					// UserName.
					idx = text.IndexOf("STORED_AUSERS\x05", System.StringComparison.Ordinal) + "STORED_AUSERS".Length;
					if (idx >= "STORED_AUSERS".Length && idx < text.Length)
					{
						idx = text.IndexOf("STORED_AUSERS", idx, System.StringComparison.Ordinal) + "STORED_AUSERS".Length;
						if (idx >= "STORED_AUSERS".Length && idx < text.Length)
						{
							var len = text.IndexOf('\0', idx);
							if (len > idx)
							{
								Core.Configuration.SystemSettings.Config.UserName = text.Substring(idx, len - idx);
							}
						}
					}

  				// Reads the single character six positions past the end of the marker, and any
  				// non-zero character sets IsNTLM to true.
  				idx = text.IndexOf("STORED_PCISNTUSER", System.StringComparison.Ordinal) + "STORED_PCISNTUSER".Length + 6;
					if (idx >= "STORED_PCISNTUSER".Length + 6 && idx < text.Length)
					{
						Core.Configuration.SystemSettings.Config.IsNTLM = text[idx] != '\0';
					}
  				// Set even when none of the markers were found, so a later subkey never fills in
  				// connection settings.
  				skipConnectionSettings = true;
				}

				// iservers holds only this subkey's servers, so databases below are paired with
				// servers from the same subkey.
				var iservers = new System.Collections.Generic.List<string>();
				idx = 0;
				// Each search starts where the previous marker ended. The loop stops when the
				// marker is absent, since -1 + 13 fails the >= 13 check, or when idx reaches the
				// end of the text.
				while ((idx = text.IndexOf("STORED_ASERVS", idx, System.StringComparison.Ordinal) + "STORED_ASERVS".Length) >= "STORED_ASERVS".Length && idx < text.Length)
				{
					// A value that starts with the character 5 is skipped; the next search still
					// moves forward from idx.
					if (text[idx] != 5)
					{
						var len = text.IndexOf('\0', idx);
						if (len > idx)
						{
							var iserv = text.Substring(idx, len - idx);
							iservers.Add(iserv);
							localDbServers.Add(iserv);
						}
					}
				}
				
				idx = 0;
				while ((idx = text.IndexOf("STORED_ADATAS", idx, System.StringComparison.Ordinal) + "STORED_ADATAS".Length) >= "STORED_ADATAS".Length && idx < text.Length)
				{
					if (text[idx] != 5)
					{
						var len = text.IndexOf('\0', idx);
						if (len > idx)
						{
							var idats = text.Substring(idx, len - idx);
							// Every database value is paired with every server of this subkey:
							// servers [S1, S2] and database D give "S1:D" and "S2:D". With no
							// servers, the database is dropped.
							foreach (var iserver in iservers)
							{
								localDatabases.Add(string.Format("{0}:{1}", iserver, idats));
							}
						}
					}
				}

				idx = 0;
				// This scan covers every occurrence of the users marker, including the ones used
				// for UserName above.
				while ((idx = text.IndexOf("STORED_AUSERS", idx, System.StringComparison.Ordinal) + "STORED_AUSERS".Length) >= "STORED_AUSERS".Length && idx < text.Length)
				{
					if (text[idx] != 5)
					{
						var len = text.IndexOf('\0', idx);
						if (len > idx)
						{
							var iuser = text.Substring(idx, len - idx);
							localUsers.Add(iuser);
						}
					}
				}
			}
			return true;
		}
		private void RegisterDesktopSources()
		{
			// Two bookmark sources are registered on every OnInit call.
			Core.DomainControllers.UI.Bookmarks.BookmarkItemSources.RegisterDesktopSource(new Budget.DomainControllers.Presenters.AccStateBookmarkSource());
			Core.DomainControllers.UI.Bookmarks.BookmarkItemSources.RegisterDesktopSource(new Budget.DomainControllers.Presenters.DocumentExecBOBookmarkSource());
		}

		/// <summary>
		/// Действия для регистрации догнотических задач
		/// </summary>
		public override void InitModules()
		{
			// The base modules are initialized first; the checker and task registrations follow,
			// with the numeric second arguments passed as given.
			base.InitModules();
			// Регистрация проверок работоспособности модулей
			Core.DomainControllers.Tasks.AppEnvironmentChechers.RegisterAppEnvironmentChecher(new ADAppEnvironmentChecher(), 0);

			// Регистрация проверок целостности БД
			Core.DomainControllers.Tasks.DataIntegrityChechers.RegisterDataIntegrityChecher(new ADDataIntegrityChecher(), 0);

			Core.DomainControllers.Tasks.ServerLoadDomainTasks.RegisterServerLoadDomainTasks(new ServerLoadBudgetDomainTasks(), 100);
			Core.DomainControllers.Tasks.OpenArmUserTasks.RegisterOpenArmUserTask(new Budget.DomainObjects.Tasks.ArmUserTask(), 0);
		}

		protected override void RegisterDataAccesses()
		{
			base.RegisterDataAccesses();
			// Registered after the base data accesses, binding OracleSystemAccess to the Oracle
			// source type.
			Core.Data.Client.DataProvider.RegisterDataAccess<Core.Data.Client.OracleSystemAccess>(DbClient.DataSourceTypes.Oracle, true);
		}

		/// <summary>
		/// Init для AddIn
		/// </summary>
		public override void InitMainForm(Core.Views.UI.MainForm.IMainForm mainForm)
		{
			base.InitMainForm(mainForm);

			// The cast throws if mainForm is not a MonoControl; that error, like any error from
			// SetShowHelpId, is only logged, so main form initialization still completes.
			try { Core.MonoViews.Utils.HelpManager.SetShowHelpId((Core.MonoControls.MonoControl)mainForm, "010101"); }
			catch (System.Exception exc) { Core.Utils.ErrorHelper.LogError("Установка HelpId главному окну", exc); }
		}
	}
}
