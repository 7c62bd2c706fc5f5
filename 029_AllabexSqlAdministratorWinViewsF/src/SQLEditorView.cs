/*
 * Supplies the text editor's syntax highlighting definitions from resources embedded in the
 * assembly that contains ResourcesClass. It also defines a tree node type with two flags that
 * other code reads and sets. The provider reads the syntax mode index once, when it is
 * constructed. It then opens each mode's definition file only when the editor asks for it. Both
 * lookups build the resource name from ResourcesClass's namespace plus a Syntax segment.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using ICSharpCode.TextEditor;
using ICSharpCode.TextEditor.Document;
using Infragistics.Win;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinTree;
using Allabex.Core.DomainObjects;
using Allabex.Core.Views;
using Allabex.Core.WinViews;
using Allabex.SqlAdministrator.DomainObjects;
using Allabex.SqlAdministrator.Resources;
using Allabex.SqlAdministrator.Views;
using Allabex.SqlAdministrator.Configuration;
using Point=System.Drawing.Point;
using Timer=System.Windows.Forms.Timer;
using Allabex.SqlAdministrator.DomainControllers;

namespace Allabex.SqlAdministrator.WinViews.Forms
{
	#region Class SyntaxModeResourcesFileProvider

	internal class SyntaxModeResourcesFileProvider : ISyntaxModeFileProvider
	{
		/// <summary>
		/// Filled once by the constructor and never changed afterwards.
		/// </summary>
		private readonly List<SyntaxMode> m_syntaxModes;

		public SyntaxModeResourcesFileProvider()
		{
			Type resourceType = typeof(ResourcesClass);
			Assembly assembly = resourceType.Assembly;
			// With namespace N, the resource looked up is N.Syntax.SyntaxModes.xml.
			Stream syntaxModeFileStream = assembly.GetManifestResourceStream(string.Format("{0}.Syntax.SyntaxModes.xml", resourceType.Namespace));
			// A missing index resource yields an empty list rather than null, so SyntaxModes is
			// never null.
			m_syntaxModes = syntaxModeFileStream != null ? SyntaxMode.GetSyntaxModes(syntaxModeFileStream) : new List<SyntaxMode>();
		}

		#region Члены ISyntaxModeFileProvider

		public System.Xml.XmlTextReader GetSyntaxModeFile(SyntaxMode syntaxMode)
		{
			Type resourceType = typeof(ResourcesClass);
			Assembly assembly = resourceType.Assembly;
			// Each mode's FileName is resolved under the same Syntax resource prefix as the index.
			Stream syntaxModeFileStream = assembly.GetManifestResourceStream(string.Format("{0}.Syntax.{1}", resourceType.Namespace, syntaxMode.FileName));

			// Nothing here closes the returned reader, so that is left to the caller.
			return new System.Xml.XmlTextReader(syntaxModeFileStream);
		}

		public void UpdateSyntaxModeList()
		{
			// resources don't change during runtime
		}

		/// <summary>
		/// Returns the same list instance on every call.
		/// </summary>
		public ICollection<SyntaxMode> SyntaxModes
		{
			get
			{
				return m_syntaxModes;
			}
		}

		#endregion
	}

	#endregion

	#region Class DBSrvFolder

	internal class DBSrvFolder : UltraTreeNode
	{
		/// <summary>
		/// A new node starts with IsSubNodesLoaded false, and IsFolder false until a caller sets
		/// it.
		/// </summary>
		public DBSrvFolder(string key, string text) : base(key, text)
		{
			IsSubNodesLoaded = false;
		}

		/// <summary>
		/// Only set here by the constructor; other code updates it.
		/// </summary>
		public bool IsSubNodesLoaded
		{
			get; set;
		}

		public bool IsFolder
		{
			get; set;
		}
	}

	#endregion
}
