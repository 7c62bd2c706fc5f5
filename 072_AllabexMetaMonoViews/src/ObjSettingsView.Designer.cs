#region System Using
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
#endregion System Using

#region Allabex Using
using Allabex.Core;
using Allabex.Core.Collections;
using Allabex.Core.Configuration;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.DomainObjects.Settings;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Menu;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.Core.MonoControls.MonoWinTree;
using Allabex.Core.MonoControls.PropertyGrid;
using Allabex.Core.MonoControls.SplitContainer;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Core.MonoViews.Controls;
using Allabex.Core.MonoViews.UI.Abstract;
using Allabex.Core.MonoViews.UIBuilders;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.ResourceProvider;
using Allabex.Core.Tree;
using Allabex.Core.Utils;
using Allabex.Core.Utils.PropertyBag;
using Allabex.Core.Utils.TypeConverters;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.ViewStates;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Meta.DomainControllers.Models;
using Allabex.Meta.DomainObjects.OutcomeIdentifiers;
using Allabex.Meta.MonoViews.KSControls;
using Allabex.Meta.Views;
using Allabex.Meta.Views.Events;

#endregion Allabex Using

namespace Allabex.Meta.MonoViews
{
	namespace UI
	{
		public class ObjSettingsView : NestedFormView, IObjSettingsView
		{
			private const string BTN_CLEAR = "Clear";
			private const string BTN_RESET = "Reset";
			private const string BTN_RESET_ALL = "ResetAll";
			private const string BTN_SET = "Set";
			private const string BTN_COPY_NAME = "CopyName";

			private bool m_toClose;
			private int m_offset_btnClose;
			private bool m_allOverridden;
			private SearchToolbar m_searchToolbar;
			private string m_mainTreeProfileKey;
			private bool m_prompt;
			private readonly string[] m_bitValues = new string[] { "Нет", "Да" };

			private IContainer components = null;
			private MonoContextMenuStrip contextMenuStrip1;
			private MonoToolStripMenuItem CopyName;
			private KSPanel ksPanel2;
			private MonoButton btnOK;
			private MonoButton btnClose;
			private MonoButton btnApply;
			private KSPanel ksPanel1;
			private KSSplitter2 ksSplitter31;
			private KSPanel ksPanel31;
			private MonoSplitter ultraSplitter1;
			private KSPanel ksPanel30;
			private MonoTree _mainTree;
			private ToolbarsDockArea _ksPanel30_Toolbars_Dock_Area_Left;
			private ToolbarsManager utmTree;
			private ToolbarsDockArea _ksPanel30_Toolbars_Dock_Area_Right;
			private ToolbarsDockArea _ksPanel30_Toolbars_Dock_Area_Bottom;
			private ToolbarsDockArea _ksPanel30_Toolbars_Dock_Area_Top;
			private KSPanel ksPanel4;
			private KSPanel ksPanel3;
			private MonoPropertyGrid propertyGrid;
			private MonoLabel ultraLabel1;
			internal MonoComboEditor cmbUsers;

			public ObjSettingsView()
			{
				AutoScaleMode = AutoScaleMode.None;
				InitializeComponent();
				FormUtils.ScaleForm(this);
				FormUtils.SetPlatformSpecificFont(this);
				Icon = ResourceProvider.LoadIconFromImage("settings");
				Name = "Settings";
			}

			public event ViewEventHandler<IObjSettingsView, PropertySpecCancelEventArgs> BeforeSetValue;
			public event ViewEventHandler<IObjSettingsView, NavigatorNodeOpenEventArgs> NodeOpen;
			public event ViewEventHandler<IObjSettingsView, NavigatorBeforeExpandEventArgs> BeforeExpand;
			public event ViewEventHandler<IObjSettingsView, NavigatorNodeItemEventArgs> PropertiesSave;
			public event ViewEventHandler<IObjSettingsView, ObjSettingsEventArgs> ReferClear;
			public event ViewEventHandler<IObjSettingsView, ObjSettingsEventArgs> PropertyReset;
			public event ViewEventHandler<IObjSettingsView, ObjSettingsEventArgs> PropertyResetAll;
			public event ViewEventHandler<IObjSettingsView, ObjSettingsEventArgs> PropertySetUsers;

			protected SearchToolbar SearchToolbar
			{
				get { return m_searchToolbar; }
				set { m_searchToolbar = value; }
			}

			public MonoTree MainTree
			{
				get { return _mainTree; }
			}

			protected string MainTreeProfileKey
			{
				get { return m_mainTreeProfileKey; }
				set { m_mainTreeProfileKey = value; }
			}

			internal PropertyBag PropertyBag
			{
				get { return propertyGrid.SelectedObject as PropertyBag; }
			}

			internal PropertySpecDescriptor SelectedPropertyDescriptor
			{
				get
				{
					return propertyGrid.SelectedGridItem == null || propertyGrid.SelectedGridItem.PropertyDescriptor == null
						? null
						: (PropertySpecDescriptor)propertyGrid.SelectedGridItem.PropertyDescriptor;
				}
			}

			internal ObjProperty SelectedProperty
			{
				get { return SelectedPropertyDescriptor == null ? null : SelectedPropertyDescriptor.Item.Property as ObjProperty; }
			}

			private bool HasChanges
			{
				get
				{
					ObjSettingsModel model = (ObjSettingsModel)OutcomeInfo;
					return model.Properties != null && model.Properties.Items.Values.Any(prop => prop.Changed);
				}
			}

			public override void Configure()
			{
				base.Configure();

				MainTreeProfileKey = "SETTINGS_TREE";
				ksSplitter31.ProfileKey = MainTreeProfileKey;
				ksSplitter31.ProfileEnabled = true;

				SearchToolbar = new SearchToolbar(_mainTree.Parent, utmTree, _mainTree, false);
				TreeUtils.Configure(MainTree, true);
				MainTree.NodeActivated += OnMainTreeAfterActivate;
				MainTree.NodeExpanded += OnMainTreeBeforeExpand;
				BuildUltraTree(false);
				if (!ObjSettingsModel.IsRequiresLoading)
				{
					SearchToolbar.Activate(false);
				}
				ControlUtils.SetFocus(MainTree);

				MonoToolStrip toolStrip = null;
				int firstIndex = 0;
				foreach (MonoToolStrip strip in propertyGrid.Controls.OfType<MonoToolStrip>())
				{
					toolStrip = strip;
					strip.Items.Add(new MonoToolStripSeparator());
					firstIndex = strip.Items.Count;
					MonoToolStripItem item = strip.Items.Add(ResourceProvider.LoadImage("clean"));
					item.Name = BTN_CLEAR;
					item = strip.Items.Add(ResourceProvider.LoadImage("undo"));
					item.Name = BTN_RESET;
					item = strip.Items.Add(ResourceProvider.LoadImage("users"));
					item.Name = BTN_RESET_ALL;
					item = strip.Items.Add(ResourceProvider.LoadImage("user"));
					item.Name = BTN_SET;
					strip.Items.Add(new MonoToolStripSeparator());
					item = strip.Items.Add(ResourceProvider.LoadImage("copy"));
					item.Name = BTN_COPY_NAME;
				}

				propertyGrid.ContextMenuStrip = new MonoContextMenuStrip();
				if (toolStrip != null)
				{
					for (int i = firstIndex; i < toolStrip.Items.Count; i++)
					{
						if (toolStrip.Items[i] is MonoToolStripSeparator)
						{
							propertyGrid.ContextMenuStrip.Items.Add(new MonoToolStripSeparator());
						}
					}
				}

				m_offset_btnClose = btnApply.Location.X - btnClose.Location.X;

				ObjSettingsModel model = (ObjSettingsModel)OutcomeInfo;
				cmbUsers.MaxDropDownItems = 24;
				foreach (int userId in model.Users.Items.Keys)
				{
					MonoValueListItem listItem = cmbUsers.Items.Add(userId, model.Users[userId]);
					if (model.CurrentUserId == userId)
					{
						cmbUsers.SelectedItem = listItem;
					}
				}
				cmbUsers.ValueChanged += OnUsersValueChanged;
				cmbUsers.KeyPress += OnUsersKeyPress;

				PropertyGridUtils.Configure(propertyGrid);
			}

			protected override void OnFormViewClosed(object sender, MonoFormClosedEventArgs e)
			{
				base.OnFormViewClosed(sender, e);
			}

			protected override void OnFormViewClosing(object sender, MonoFormClosingEventArgs e)
			{
				base.OnFormViewClosing(sender, e);
				if (!m_toClose && HostContainer != null && !HostContainer.IsFogged && !HostContainer.IsAnimated)
				{
					bool prompt = true;
					e.Cancel = PromptAndSave(MainTree.ActiveNode, ref prompt);
				}
			}

			public override void Draw(IViewState viewState)
			{
				Caption = ((ObjSettingsIdentifier)OutcomeInfo.OutcomeIdentifier).Name ?? "Настройки объектов";
				Configure();
				base.Draw(viewState);
			}

			public override void RefreshView(IViewState viewState)
			{
				SaveProfile();
				BuildUltraTree(true);
				base.RefreshView(viewState);
			}

			private void BuildUltraTree(bool check)
			{
				MainTree.BeginUpdate();
				try
				{
					MainTree.Nodes.Clear();
					TreeBuilder.Build(MainTree, ((NavigationTreeOutcome)OutcomeInfo.Outcome).Tree, false, check, MainTreeProfileKey,
						new TreeBuilder.CreateUltraTreeNodeDelegate(CreateUltraTreeNode));
				}
				finally
				{
					MainTree.EndUpdate();
				}

				if (MainTree.Nodes != null && MainTree.Nodes.Count > 0)
				{
					if (MainTree.ActiveNode == null)
					{
						MainTree.ActiveNode = MainTree.Nodes[0];
					}
					MainTree.ActiveNode.Selected = true;
					MainTree.ActiveNode.Expanded = !MainTree.ActiveNode.HasSibling(MonoTreeNode.NodePosition.Next);
				}
			}

			private MonoTreeNode CreateUltraTreeNode(INode<INavigationItem> item)
			{
				MonoTreeNode node = new MonoTreeNode(item.Data.NodeId, item.Data.Name);
				node.Tag = item;
				return node;
			}

			protected override void LoadProfile()
			{
				base.LoadProfile();
				ksSplitter31.LoadProfile();
			}

			protected override void SaveProfile()
			{
				base.SaveProfile();
				ksSplitter31.SaveProfile();
			}

			public string SetNodeText(string nodeId, string prefix, string text)
			{
				MonoTreeNode node = TreeUtils.GetNode(MainTree, nodeId);
				if (node == null)
				{
					return null;
				}

				string oldText = node.Text;
				string markup = prefix == null ? null : "<span foreground=\"blue\">(подгрузка дерева) </span>";
				node.Text = markup + (string.IsNullOrEmpty(text) ? node.Text : text);
				MainTree.Refresh();
				return oldText;
			}

			public void AppendBranch(IEnumerableCollectionPair<INavigationItem> children, string nodeId)
			{
				if (children == null)
				{
					return;
				}

				MonoTreeNode node = TreeUtils.GetNode(MainTree, nodeId);
				if (node == null)
				{
					return;
				}

				node.Nodes.Clear();
				TreeBuilder.Build(node.Nodes, children, false, new TreeBuilder.CreateUltraTreeNodeDelegate(CreateUltraTreeNode));
				node.Expanded = true;
			}

			public void UpdateProperties()
			{
				if (PropertyBag != null)
				{
					PropertyBag.GetValue -= OnPropertiesGetValue;
					PropertyBag.SetValue -= OnPropertiesSetValue;
				}

				ObjSettingsModel model = (ObjSettingsModel)OutcomeInfo;
				PropertiesStructure properties = model.Properties;
				PropertyBag bag = new PropertyBag(properties.ObjCode, properties.ObjName) { Tag = OutcomeInfo.OutcomeIdentifier };
				bag.GetValue += OnPropertiesGetValue;
				bag.SetValue += OnPropertiesSetValue;

				m_allOverridden = true;
				foreach (ObjProperty prop in properties.Items.Values)
				{
					PropertySpec spec = new PropertySpec(prop.Name, typeof(string), prop.Category, (string)null, prop.Value);
					SetProperty(spec, prop);
					bag.Properties.Add(spec);
				}

				propertyGrid.SelectedObject = bag;
				btnApply.Enabled = false;

				cmbUsers.Enabled = properties.Adm == 1 || ApplicationContext.Current.ConnectionSettings.UserIsAdvanced;
				if (cmbUsers.Enabled)
				{
					RefreshPropGrid();
				}
				else
				{
					int userId = ApplicationContext.Current.ConnectionSettings.UserId;
					model.CurrentUserId = userId;
					cmbUsers.Value = userId;
				}

				bag.User = model.CurrentUserId;
				RelocateButtons(m_allOverridden);
				EnableTools(SelectedProperty);
			}

			public void OnOutcomeSaved(INode<INavigationItem> node, SaveResult result)
			{
				if (!result.Fail)
				{
					if (node == null)
					{
						m_toClose = true;
						CloseView();
						return;
					}

					MonoTreeNode treeNode = TreeUtils.GetNode(MainTree, node.Data.NodeId);
					if (treeNode != null)
					{
						MainTree.ActiveNode = treeNode;
						MainTree.ActiveNode.Selected = true;
					}
					UpdateProperties();
				}
				else if (result.Exception == null)
				{
					ErrorHelper.ShowError(result.Message);
				}
				else
				{
					ErrorHelper.ShowAndLogError(result.Message, result.Exception);
				}
				CheckChanges();
			}

			public INode<INavigationItem> GetActiveNode()
			{
				return MainTree.ActiveNode == null ? null : (INode<INavigationItem>)MainTree.ActiveNode.Tag;
			}

			public void SetValue(PropertySpec property, object value)
			{
				ObjProperty prop = (ObjProperty)property.Property;
				SetPropertyValue(prop, property, value);
				prop.Changed = !Equals(value, property.DefaultValue) && prop.DataType != "REFER_01" && prop.DataType != "SINGLE_REFER";
				propertyGrid.Refresh();
				CheckChanges();
			}

			private void OnMainTreeBeforeExpand(object sender, NodeEventArgs e)
			{
				if (BeforeExpand != null)
				{
					NavigatorBeforeExpandEventArgs args = new NavigatorBeforeExpandEventArgs();
					args.NavigationNodeItem = (INode<INavigationItem>)e.TreeNode.Tag;
					args.NodeId = TreeUtils.GetNodeId(e.TreeNode);
					BeforeExpand(this, args);
				}
			}

			private void OnMainTreeAfterActivate(object sender, NodeEventArgs e)
			{
				if (NodeOpen != null)
				{
					NodeOpen(this, new NavigatorNodeOpenEventArgs((INode<INavigationItem>)e.TreeNode.Tag, TreeUtils.GetNodeId(e.TreeNode)));
				}
			}

			private object SetProperty(PropertySpec ps, ObjProperty prop)
			{
				object value = prop.Value;
				if (ps != null)
				{
					ps.Attributes = new Attribute[]
					{
						CheckBrowsable(prop, ps) ? BrowsableAttribute.Yes : BrowsableAttribute.No,
						prop.ReadOnly ? ReadOnlyAttribute.Yes : ReadOnlyAttribute.No
					};
					ps.Property = prop;
					if (prop.TypeName != null)
					{
						ps.TypeName = prop.TypeName;
					}
					else
					{
						m_allOverridden = false;
					}
					ps.EditorTypeName = prop.EditorTypeName;
					ps.DefaultValue = value;
				}

				if (prop.TypeName != null)
				{
					return value;
				}

				switch (prop.DataType)
				{
					case "VARCHAR":
						if (ps != null)
						{
							ps.TypeName = typeof(string).AssemblyQualifiedName;
						}
						break;
					case "INT":
					case "NUMERIC":
					case "SMALLINT":
						if (ps != null)
						{
							ps.TypeName = typeof(int).AssemblyQualifiedName;
						}
						int number;
						int.TryParse(prop.Value, out number);
						value = number;
						break;
					case "BIT":
						if (ps != null)
						{
							ps.TypeName = typeof(string).AssemblyQualifiedName;
							ps.ExtValue = m_bitValues;
							if (string.IsNullOrEmpty(prop.EditorTypeName))
							{
								ps.ConverterTypeName = typeof(ValuesCollectionConverter).AssemblyQualifiedName;
							}
						}
						int bit;
						value = int.TryParse(prop.Value, out bit) && bit >= 0 && bit < m_bitValues.Length ? m_bitValues[bit] : "Не определено";
						break;
					case "DATETIME":
						if (ps != null)
						{
							ps.TypeName = typeof(DateTime).AssemblyQualifiedName;
						}
						if (string.IsNullOrEmpty(prop.Value))
						{
							value = null;
						}
						else
						{
							DateTime date;
							value = DateTime.TryParse(DateUtils.ToFormatString(prop.Value), out date) ? date : DateTime.Today;
						}
						break;
					case "CASE":
					case "COMBO":
						if (ps != null)
						{
							string listValue;
							CaseList caseList = CaseList.GetValuesList(prop.Value, out listValue);
							prop.ExtValue = listValue;
							ps.TypeName = typeof(string).AssemblyQualifiedName;
							ps.ConverterTypeName = typeof(CaseValuesCollectionConverter).AssemblyQualifiedName;
							ps.ExtValue = caseList;
						}
						value = prop.ExtValue;
						break;
					case "MCASE":
						if (ps != null)
						{
							MCaseList mcaseList = MCaseList.GetList(prop.Value);
							prop.ExtValue = mcaseList.ToString();
							ps.TypeName = typeof(string).AssemblyQualifiedName;
							ps.ExtValue = mcaseList;
						}
						value = prop.ExtValue;
						break;
					case "DIRPATH":
						if (ps != null)
						{
							ps.TypeName = typeof(string).AssemblyQualifiedName;
						}
						break;
					default:
						if (ps != null)
						{
							ps.TypeName = typeof(ReferTypeConverter).AssemblyQualifiedName;
						}
						break;
				}

				if (ps != null)
				{
					ps.DefaultValue = value;
				}
				return value;
			}

			private bool CheckBrowsable(ObjProperty prop, PropertySpec ps)
			{
				if (prop == null)
				{
					return false;
				}

				ObjSettingsModel model = (ObjSettingsModel)OutcomeInfo;
				ps.Description = string.Empty;
				bool browsable;
				if (model.CurrentUserId == -1)
				{
					if (prop.UserId == -1)
					{
						if (prop.Allow == 2)
						{
							ps.Name = prop.Name;
							ps.Description = "[Настройка общая для всех]";
						}
						else
						{
							ps.Name = "* " + prop.Name;
							ps.Description = "[Настройка пользователя]";
						}
						browsable = true;
					}
					else
					{
						browsable = false;
					}
				}
				else if (prop.Allow == 2)
				{
					browsable = false;
				}
				else if (prop.UserId == -1)
				{
					ps.Name = prop.Name;
					ps.Description = "[Настройка наследует общее значение]";
					browsable = !model.Properties.Items.ContainsKey(prop.Category + prop.Name + model.CurrentUserId);
				}
				else
				{
					ps.Name = "* " + prop.Name;
					ps.Description = "[Собственная настройка пользователя]";
					browsable = prop.UserId == model.CurrentUserId;
				}

				if (!string.IsNullOrEmpty(prop.Description))
				{
					if (!string.IsNullOrEmpty(ps.Description))
					{
						ps.Description += Environment.NewLine;
					}
					ps.Description += prop.Description;
				}
				return browsable;
			}

			private void OnPropertiesGetValue(object sender, PropertySpecEventArgs e)
			{
				e.Value = SetProperty(null, (ObjProperty)e.Property.Property);
			}

			private void OnPropertiesSetValue(object sender, PropertySpecEventArgs e)
			{
				if (PropertyBag == null || !PropertyBag.Properties.Contains(e.Property))
				{
					return;
				}

				ObjProperty prop = (ObjProperty)e.Property.Property;
				if (prop.Check && BeforeSetValue != null)
				{
					PropertySpecCancelEventArgs args = new PropertySpecCancelEventArgs(e.Property, e.Value)
					{
						CheckedValue = GetPropertyValue(prop, e.Property, e.Value)
					};
					BeforeSetValue(this, args);
					if (args.Cancel)
					{
						return;
					}
				}
				SetValue(e.Property, e.Value);
			}

			private string GetPropertyValue(ObjProperty prop, PropertySpec ps, object value)
			{
				if (prop.TypeName != null)
				{
					return value.ToString();
				}

				switch (prop.DataType)
				{
					case "BIT":
						return ((IList)ps.ExtValue).IndexOf(value).ToString(CultureInfo.InvariantCulture);
					case "DATETIME":
						return (DateTime)value == DateTime.MinValue ? string.Empty : DateUtils.ToDBFormatString((DateTime)value);
					case "CASE":
					case "COMBO":
						return ((CaseList)ps.ExtValue).BuildListValue((string)value);
					case "MCASE":
						return ((MCaseList)ps.ExtValue).BuildListValue();
					default:
						return value.ToString();
				}
			}

			private void SetPropertyValue(ObjProperty prop, PropertySpec ps, object value)
			{
				prop.Value = GetPropertyValue(prop, ps, value);
				if (prop.TypeName != null)
				{
					return;
				}

				switch (prop.DataType)
				{
					case "CASE":
					case "COMBO":
						prop.ExtValue = value;
						break;
					case "MCASE":
						prop.ExtValue = value;
						break;
				}
			}

			private void RefreshPropGrid()
			{
				if (PropertyBag == null)
				{
					return;
				}

				ArrayList attributes = new ArrayList();
				for (int i = PropertyBag.Properties.Count - 1; i >= 0; i--)
				{
					PropertySpec spec = PropertyBag.Properties[i];
					ObjProperty prop = spec.Property as ObjProperty;
					attributes.Clear();
					if (spec.Attributes != null)
					{
						attributes.AddRange(spec.Attributes);
					}

					BrowsableAttribute browsable = CheckBrowsable(prop, spec) ? BrowsableAttribute.Yes : BrowsableAttribute.No;
					bool found = false;
					if (spec.Attributes != null)
					{
						for (int j = 0; j < attributes.Count; j++)
						{
							if (attributes[j] is BrowsableAttribute)
							{
								spec.Attributes[j] = browsable;
								found = true;
								break;
							}
						}
					}

					if (!found)
					{
						attributes.Add(browsable);
						spec.Attributes = (Attribute[])attributes.ToArray(typeof(Attribute));
					}
				}
				propertyGrid.Refresh();
			}

			private void OnUsersValueChanged(object sender, EventArgs e)
			{
				if (PropertyBag == null)
				{
					return;
				}

				ObjSettingsModel model = (ObjSettingsModel)OutcomeInfo;
				if (model.Users.Items.Values.Cast<string>().Contains(cmbUsers.Text))
				{
					propertyGrid.Enabled = true;
					m_prompt = true;
					PropertyBag.User = model.CurrentUserId = (int)cmbUsers.Value;
					if (HasChanges && MainTree.ActiveNode != null)
					{
						if (NodeOpen != null)
						{
							NodeOpen(this, new NavigatorNodeOpenEventArgs((INode<INavigationItem>)MainTree.ActiveNode.Tag, TreeUtils.GetNodeId(MainTree.ActiveNode)));
						}
					}
					else
					{
						RefreshPropGrid();
					}
				}
				else
				{
					propertyGrid.Enabled = false;
				}
			}

			private void OnUsersKeyPress(object sender, MonoKeyPressEventArgs e)
			{
				e.Handled = PromptAndSave(MainTree.ActiveNode, ref m_prompt);
			}

			private void CopyName_Click(object sender, EventArgs e)
			{
				if (MainTree.ActiveNode == null)
				{
					return;
				}

				Clipboard.Clear();
				Clipboard.SetText(string.Format("Настройки - {0}", MainTree.ActiveNode.FullPath));
			}

			private void RelocateButtons(bool state)
			{
				if (state)
				{
					btnApply.Visible = false;
					btnOK.Visible = false;
					btnClose.Text = "Закрыть";
					btnClose.Location = btnApply.Location;
				}
				else
				{
					btnApply.Visible = true;
					btnOK.Visible = true;
					btnClose.Text = "Отмена";
					if (btnClose.Location.X == btnApply.Location.X)
					{
						btnClose.Location = new Point(btnClose.Location.X - m_offset_btnClose, btnClose.Location.Y);
					}
				}
				Refresh();
			}

			private void utmTree_ToolClick(object sender, ToolClickEventArgs e)
			{
				if (e.Tool.Key == "btnCollapse")
				{
					MainTree.CollapseAll();
				}
			}

			private void btnClose_Click(object sender, EventArgs e)
			{
				m_toClose = true;
				CloseView();
			}

			private void btnOK_Click(object sender, EventArgs e)
			{
				if (btnApply.Enabled)
				{
					SaveProperties(null);
				}
				else
				{
					CloseView();
				}
			}

			private void btnApply_Click(object sender, EventArgs e)
			{
				SaveProperties(MainTree.ActiveNode);
			}

			private void EnableTools(ObjProperty prop)
			{
			}

			private void CheckChanges()
			{
				btnApply.Enabled = HasChanges;
				m_prompt = true;
			}

			private bool PromptAndSave(MonoTreeNode node, ref bool prompt)
			{
				ChooseBoxDialogResult result;
				if (HasChanges && prompt && propertyGrid.Enabled)
				{
					result = ChooseBox.Show("Сохранить изменения?",
						CustomSettings<SystemSettings, PlatformConfigSection>.Config.UserApplicationName,
						ChooseBoxButtons.YesNoCancel, ChooseIcons.Question, ChooseBoxDefaultButton.Button1);
					if (result == ChooseBoxDialogResult.No)
					{
						prompt = false;
					}
				}
				else
				{
					result = ChooseBoxDialogResult.No;
				}

				if (result == ChooseBoxDialogResult.No)
				{
					return false;
				}
				if (result == ChooseBoxDialogResult.Yes)
				{
					SaveProperties(node);
					return true;
				}
				return true;
			}

			private void SaveProperties(MonoTreeNode node)
			{
				if (PropertiesSave != null)
				{
					PropertiesSave(this, new NavigatorNodeItemEventArgs
					{
						NavigationNodeItem = node == null ? null : (INode<INavigationItem>)node.Tag
					});
				}
			}

			protected override void Dispose(bool disposing)
			{
				if (disposing && components != null)
				{
					components.Dispose();
				}
				base.Dispose(disposing);
			}

			private void InitializeComponent()
			{
				components = new Container();
				Toolbar ultraToolbar1 = new Toolbar("UltraToolbar1");
				ButtonTool buttonTool1 = new ButtonTool("btnCollapse");
				contextMenuStrip1 = new MonoContextMenuStrip(components);
				CopyName = new MonoToolStripMenuItem("");
				ksPanel2 = new KSPanel();
				btnOK = new MonoButton();
				btnClose = new MonoButton();
				btnApply = new MonoButton();
				ksPanel1 = new KSPanel();
				ksSplitter31 = new KSSplitter2();
				ksPanel31 = new KSPanel();
				ksPanel4 = new KSPanel();
				propertyGrid = new MonoPropertyGrid();
				ksPanel3 = new KSPanel();
				ultraLabel1 = new MonoLabel();
				cmbUsers = new MonoComboEditor();
				ultraSplitter1 = new MonoSplitter();
				ksPanel30 = new KSPanel();
				_mainTree = new MonoTree();
				_ksPanel30_Toolbars_Dock_Area_Left = new ToolbarsDockArea();
				utmTree = new ToolbarsManager(components);
				_ksPanel30_Toolbars_Dock_Area_Right = new ToolbarsDockArea();
				_ksPanel30_Toolbars_Dock_Area_Bottom = new ToolbarsDockArea();
				_ksPanel30_Toolbars_Dock_Area_Top = new ToolbarsDockArea();
				//
				// contextMenuStrip1
				//
				contextMenuStrip1.Items.AddRange(new MonoToolStripItem[] { CopyName });
				contextMenuStrip1.Name = "contextMenuStrip1";
				contextMenuStrip1.Size = new Size(193, 26);
				//
				// CopyName
				//
				CopyName.Name = BTN_COPY_NAME;
				CopyName.Text = "Копировать название";
				CopyName.Click += CopyName_Click;
				//
				// ksPanel2
				//
				ksPanel2.AutoScroll = false;
				ksPanel2.Controls.Add(btnOK);
				ksPanel2.Controls.Add(btnClose);
				ksPanel2.Controls.Add(btnApply);
				ksPanel2.Dock = MonoDockStyle.Bottom;
				ksPanel2.Location = new Point(0, 521);
				ksPanel2.Name = "ksPanel2";
				ksPanel2.Size = new Size(895, 44);
				ksPanel2.TabIndex = 0;
				//
				// btnOK
				//
				btnOK.Anchor = MonoAnchorStyles.Bottom | MonoAnchorStyles.Right;
				btnOK.Location = new Point(636, 9);
				btnOK.Name = "btnOK";
				btnOK.Size = new Size(80, 23);
				btnOK.TabIndex = 9;
				btnOK.Text = "ОК";
				btnOK.Click += btnOK_Click;
				//
				// btnClose
				//
				btnClose.Anchor = MonoAnchorStyles.Bottom | MonoAnchorStyles.Right;
				btnClose.DialogResult = MonoDialogResult.Cancel;
				btnClose.Location = new Point(722, 9);
				btnClose.Name = "btnClose";
				btnClose.Size = new Size(80, 23);
				btnClose.TabIndex = 8;
				btnClose.Text = "Отмена";
				btnClose.Click += btnClose_Click;
				//
				// btnApply
				//
				btnApply.Anchor = MonoAnchorStyles.Bottom | MonoAnchorStyles.Right;
				btnApply.Location = new Point(808, 9);
				btnApply.Name = "btnApply";
				btnApply.Size = new Size(80, 23);
				btnApply.TabIndex = 7;
				btnApply.Text = "Применить";
				btnApply.Click += btnApply_Click;
				//
				// ksPanel1
				//
				ksPanel1.AutoScroll = false;
				ksPanel1.Controls.Add(ksSplitter31);
				ksPanel1.Controls.Add(ksPanel2);
				ksPanel1.Dock = MonoDockStyle.Fill;
				ksPanel1.Location = new Point(0, 0);
				ksPanel1.Name = "ksPanel1";
				ksPanel1.Size = new Size(895, 565);
				ksPanel1.TabIndex = 0;
				//
				// ksSplitter31
				//
				ksSplitter31.AllowEmpty = false;
				ksSplitter31.AltVisible = false;
				ksSplitter31.BindingPropertyName = null;
				ksSplitter31.Controls.Add(ksPanel31);
				ksSplitter31.Controls.Add(ultraSplitter1);
				ksSplitter31.Controls.Add(ksPanel30);
				ksSplitter31.DictionaryEnabled = false;
				ksSplitter31.Dock = MonoDockStyle.Fill;
				ksSplitter31.IsBindable = false;
				ksSplitter31.KSControls = null;
				ksSplitter31.LabelControl = null;
				ksSplitter31.Location = new Point(0, 0);
				ksSplitter31.Name = "ksSplitter31";
				ksSplitter31.OutcomeInfo = null;
				ksSplitter31.Panel1.Controls.Add(ksPanel30);
				ksSplitter31.Panel2.Controls.Add(ksPanel31);
				ksSplitter31.ProfileEnabled = true;
				ksSplitter31.ProfileKey = null;
				ksSplitter31.ReadOnly = false;
				ksSplitter31.Schema = null;
				ksSplitter31.Size = new Size(895, 521);
				ksSplitter31.TabIndex = 10;
				//
				// ksPanel31
				//
				ksPanel31.AutoScroll = false;
				ksPanel31.Controls.Add(ksPanel4);
				ksPanel31.Controls.Add(ksPanel3);
				ksPanel31.Dock = MonoDockStyle.Fill;
				ksPanel31.Location = new Point(317, 0);
				ksPanel31.Name = "ksPanel31";
				ksPanel31.Size = new Size(578, 521);
				ksPanel31.TabIndex = 3;
				//
				// ksPanel4
				//
				ksPanel4.AutoScroll = false;
				ksPanel4.Controls.Add(propertyGrid);
				ksPanel4.Dock = MonoDockStyle.Fill;
				ksPanel4.Location = new Point(0, 31);
				ksPanel4.Name = "ksPanel4";
				ksPanel4.Size = new Size(578, 490);
				ksPanel4.TabIndex = 1;
				//
				// propertyGrid
				//
				propertyGrid.Dock = MonoDockStyle.Fill;
				propertyGrid.Location = new Point(0, 0);
				propertyGrid.Name = "propertyGrid";
				propertyGrid.PropertySort = PropertySort.Categorized;
				propertyGrid.Size = new Size(578, 490);
				propertyGrid.TabIndex = 12;
				//
				// ksPanel3
				//
				ksPanel3.AutoScroll = false;
				ksPanel3.Controls.Add(ultraLabel1);
				ksPanel3.Controls.Add(cmbUsers);
				ksPanel3.Dock = MonoDockStyle.Top;
				ksPanel3.Location = new Point(0, 0);
				ksPanel3.Name = "ksPanel3";
				ksPanel3.Size = new Size(578, 31);
				ksPanel3.TabIndex = 0;
				//
				// ultraLabel1
				//
				ultraLabel1.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Right;
				ultraLabel1.BackColor = Color.Transparent;
				ultraLabel1.AutoSize = true;
				ultraLabel1.Location = new Point(203, 9);
				ultraLabel1.Name = "ultraLabel1";
				ultraLabel1.Size = new Size(82, 14);
				ultraLabel1.TabIndex = 16;
				ultraLabel1.Text = "Пользователь:";
				//
				// cmbUsers
				//
				cmbUsers.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Right;
				cmbUsers.DropDownStyle = MonoDropDownStyle.DropDown;
				cmbUsers.Location = new Point(296, 5);
				cmbUsers.Name = "cmbUsers";
				cmbUsers.Size = new Size(275, 21);
				cmbUsers.TabIndex = 15;
				//
				// ultraSplitter1
				//
				ultraSplitter1.Location = new Point(311, 0);
				ultraSplitter1.Name = "ultraSplitter1";
				ultraSplitter1.Size = new Size(6, 521);
				ultraSplitter1.TabIndex = 2;
				//
				// ksPanel30
				//
				ksPanel30.AutoScroll = false;
				ksPanel30.Controls.Add(_mainTree);
				ksPanel30.Controls.Add(_ksPanel30_Toolbars_Dock_Area_Left);
				ksPanel30.Controls.Add(_ksPanel30_Toolbars_Dock_Area_Right);
				ksPanel30.Controls.Add(_ksPanel30_Toolbars_Dock_Area_Bottom);
				ksPanel30.Controls.Add(_ksPanel30_Toolbars_Dock_Area_Top);
				ksPanel30.Dock = MonoDockStyle.Fill;
				ksPanel30.Location = new Point(0, 0);
				ksPanel30.Name = "ksPanel30";
				ksPanel30.Size = new Size(311, 521);
				ksPanel30.TabIndex = 0;
				//
				// _mainTree
				//
				_mainTree.Dock = MonoDockStyle.Fill;
				_mainTree.Location = new Point(0, 25);
				_mainTree.Name = "_mainTree";
				_mainTree.Size = new Size(311, 496);
				_mainTree.TabIndex = 1;
				_mainTree.UseOsThemes = MonoDefaultableBoolean.True;
				//
				// _ksPanel30_Toolbars_Dock_Area_Left
				//
				_ksPanel30_Toolbars_Dock_Area_Left.DockedPosition = DockedPosition.Left;
				_ksPanel30_Toolbars_Dock_Area_Left.ForeColor = SystemColors.ControlText;
				_ksPanel30_Toolbars_Dock_Area_Left.Location = new Point(0, 25);
				_ksPanel30_Toolbars_Dock_Area_Left.Name = "_ksPanel30_Toolbars_Dock_Area_Left";
				_ksPanel30_Toolbars_Dock_Area_Left.Size = new Size(0, 496);
				_ksPanel30_Toolbars_Dock_Area_Left.ToolbarsManager = utmTree;
				//
				// utmTree
				//
				utmTree.Toolbars.Add(ultraToolbar1);
				utmTree.Toolbars["UltraToolbar1"].Tools.Add(buttonTool1);
				buttonTool1.SharedProps.Caption = "Свернуть";
				buttonTool1.SharedProps.ToolTipText = "Свернуть";
				buttonTool1.SharedProps.DisplayStyle = ToolDisplayStyle.ImageAndText;
				utmTree.ToolClick += utmTree_ToolClick;
				//
				// _ksPanel30_Toolbars_Dock_Area_Right
				//
				_ksPanel30_Toolbars_Dock_Area_Right.DockedPosition = DockedPosition.Right;
				_ksPanel30_Toolbars_Dock_Area_Right.ForeColor = SystemColors.ControlText;
				_ksPanel30_Toolbars_Dock_Area_Right.Location = new Point(311, 25);
				_ksPanel30_Toolbars_Dock_Area_Right.Name = "_ksPanel30_Toolbars_Dock_Area_Right";
				_ksPanel30_Toolbars_Dock_Area_Right.Size = new Size(0, 496);
				_ksPanel30_Toolbars_Dock_Area_Right.ToolbarsManager = utmTree;
				//
				// _ksPanel30_Toolbars_Dock_Area_Bottom
				//
				_ksPanel30_Toolbars_Dock_Area_Bottom.DockedPosition = DockedPosition.Bottom;
				_ksPanel30_Toolbars_Dock_Area_Bottom.ForeColor = SystemColors.ControlText;
				_ksPanel30_Toolbars_Dock_Area_Bottom.Location = new Point(0, 521);
				_ksPanel30_Toolbars_Dock_Area_Bottom.Name = "_ksPanel30_Toolbars_Dock_Area_Bottom";
				_ksPanel30_Toolbars_Dock_Area_Bottom.Size = new Size(311, 0);
				_ksPanel30_Toolbars_Dock_Area_Bottom.ToolbarsManager = utmTree;
				//
				// _ksPanel30_Toolbars_Dock_Area_Top
				//
				_ksPanel30_Toolbars_Dock_Area_Top.DockedPosition = DockedPosition.Top;
				_ksPanel30_Toolbars_Dock_Area_Top.ForeColor = SystemColors.ControlText;
				_ksPanel30_Toolbars_Dock_Area_Top.Location = new Point(0, 0);
				_ksPanel30_Toolbars_Dock_Area_Top.Name = "_ksPanel30_Toolbars_Dock_Area_Top";
				_ksPanel30_Toolbars_Dock_Area_Top.Size = new Size(311, 25);
				_ksPanel30_Toolbars_Dock_Area_Top.ToolbarsManager = utmTree;
				//
				// ObjSettingsView
				//
				AcceptButton = btnOK;
				AutoScaleDimensions = new SizeF(6F, 13F);
				AutoScaleMode = AutoScaleMode.Font;
				Size = new Size(895, 565);
				Controls.Add(ksPanel1);
				MinimumSize = new Size(800, 600);
				Name = "ObjSettingsView";
				Text = "Настройки объектов";
			}
		}
	}
}
