/*
 * Shows one mail folder (incoming, sent or drafts) as a DataTable built from the messages the
 * presenter put in OutcomeInfo.Outcome. Draw and RefreshView read the folder type from a
 * MessageListViewState, then call SetProperties for caption, icon, toolbar and header, and
 * DataBind for columns and rows. The remove and send actions collect the checked messages and
 * raise view events for the presenter. Splitter positions are saved and restored under keys built
 * from the form name.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using Allabex.Core.DomainObjects.MessageManager;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Core.MonoViews.Abstract;
using Allabex.Core.MonoViews.Abstract.MonoHostContainer;
using Allabex.Core.MonoViews.UI.Abstract;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.ResourceProvider;
using Allabex.Core.Utils;
using Allabex.Core.MonoControls;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.Events.MailManager;
using Allabex.Core.Views.Events.MessageManager;
using Allabex.Core.Views.UI.MessageManager;
using Allabex.Core.Views.ViewStates.MessageManager;

namespace Allabex.Core.MonoViews.UI
{
    public class MessageListViewUI : NestedFormView, IMessageListView, IToolbarForm
    {
        private const string MSG_KEY = "/msg";

        /// <summary>
        /// Recreated on every DataBind, so its column set always matches the folder type last
        /// bound.
        /// </summary>
        private DataTable m_messageList;
        /// <summary>
        /// Folder type last drawn. RefreshView's non-list branch, RemoveMessages and
        /// FillMessageList's column-key choice all read it, so it must be set before DataBind runs.
        /// </summary>
        private MessageType m_messageType;
        /// <summary>
        /// Set to true by ShowView; nothing in this class sets it back to false.
        /// </summary>
        private bool m_viewShown;
        /// <summary>
        /// Header height recorded once at construction. SetProperties restores it for incoming and
        /// sent folders but not for drafts.
        /// </summary>
        private int m_headerHeight;

        #region IMessageListView Members

        /// <summary>
        /// In this class, only MessageRead, MessageRemove and MessageSend are raised, and each is
        /// null-checked first.
        /// </summary>
        public event ViewEventHandler<IMessageListView, EventArgs> MessageCreate;
        public event ViewEventHandler<IMessageListView, MessageActionEventArgs> MessageOpen;
        public event ViewEventHandler<IMessageListView, MessageRemoveEventArgs> MessageRemove;
        public event ViewEventHandler<IMessageListView, MessageActionEventArgs> MessageReply;
        public event ViewEventHandler<IMessageListView, MessageActionEventArgs> MessageForward;
        public event ViewEventHandler<IMessageListView, MessageActionEventArgs> MessageRead;
        public event ViewEventHandler<IMessageListView, EventArgs> MessageSend;
        public event ViewEventHandler<IMessageListView, MessageListMarkEventArgs> ListMark;
        public event ViewEventHandler<IMessageListView, OpenSmartLinkEventArgs> SmartLinkOpen;

        #endregion


        /// <summary>
        /// The order matters: SetFonts reads upHeader.Height, so it must run after
        /// InitializeComponent has built the panel and after ScaleForm has scaled it. Otherwise the
        /// recorded header height would be the unscaled one.
        /// </summary>
        public MessageListViewUI()
        {

            AutoScaleMode = AutoScaleMode.None;
            InitializeComponent();
            FormUtils.ScaleForm(this);
            SetFonts();
            ToolbarUtils.Configure(utmMessageList, "Панель инструментов");
        }

        public bool ViewShown
        {
            get { return m_viewShown; }
        }

        public ToolbarsManager ToolbarsManager
        {
            get { return utmMessageList; }
        }

        /// <summary>
        /// States of any other type are ignored without error. The folder type is stored before
        /// SetProperties and DataBind because FillMessageList picks its sender/recipient column
        /// from the field. base.Draw runs last.
        /// </summary>
        public override void Draw(Views.ViewStates.IViewState viewState)
        {
            if (!(viewState is MessageListViewState))
                return;
            m_messageType = ((MessageListViewState)viewState).MessageType;
            SetProperties(m_messageType);
            DataBind(m_messageType);

            base.Draw(viewState);
        }

        /// <summary>
        /// For a list state, the grid profile is saved before the table is rebuilt and loaded
        /// afterwards, so the layout survives the column changes. The host form is then activated
        /// if there is one. Any other state only reapplies the row font for the current folder.
        /// </summary>
        public override void RefreshView(Views.ViewStates.IViewState viewState)
        {

            ClearControls();
            if (viewState is MessageListViewState)
            {
                SaveGridProfile();
                m_messageType = ((MessageListViewState)viewState).MessageType;
                SetProperties(m_messageType);
                DataBind(m_messageType);
                LoadGridProfile();

                if (HostContainer != null)
                {
                    ControlUtils.ActivateMdiForm((MonoHostContainer)HostContainer);
                }
            }
            else
                SetRowFont(m_messageType);
        }

        public override void ShowView(Views.ViewStates.IViewState viewState)
        {
            base.ShowView(viewState);
            m_viewShown = true;
        }

        public object GetGridComponent()
        {
            return null;
        }

        #region Support methods

        private void SetFonts()
        {
            FormUtils.SetPlatformSpecificFont(this);
            m_headerHeight = upHeader.Height;
        }

        private void ClearControls()
        {
        }

        /// <summary>
        /// Tools are looked up by the keys registered in InitializeComponent. For example, Draft
        /// hides Reply and shows Send, and leaves the header height as it was. Enum values without
        /// a case leave the form unchanged.
        /// </summary>
        private void SetProperties(MessageType messageType)
        {
            switch (messageType)
            {
                case MessageType.Income:
                    Text = @"Входящие";
                    Icon = ResourceProvider.ResourceProvider.LoadIconFromImage("inbox");
                    utmMessageList.Tools["btnReply"].SharedProps.Visible = true;
                    utmMessageList.Tools["btnSend"].SharedProps.Visible = false;
                    upHeader.Height = m_headerHeight;
                    break;
                case MessageType.Outcome:
                    Text = @"Отправленные";
                    Icon = ResourceProvider.ResourceProvider.LoadIconFromImage("outbox");
                    utmMessageList.Tools["btnReply"].SharedProps.Visible = false;
                    utmMessageList.Tools["btnSend"].SharedProps.Visible = false;
                    upHeader.Height = m_headerHeight;
                    break;
                case MessageType.Draft:
                    Text = @"Черновики";
                    Icon = ResourceProvider.ResourceProvider.LoadIconFromImage("drafts");
                    utmMessageList.Tools["btnReply"].SharedProps.Visible = false;
                    utmMessageList.Tools["btnSend"].SharedProps.Visible = true;
                    break;
            }
            

        }

        /// <summary>
        /// Columns depend on the folder type. Income gets SENDER and DATE (8 columns). Outcome gets
        /// SENDTO, DATE and NOT_DELIVERED (9 columns). Draft gets SENDTO only (7 columns). The
        /// CHECKED column holds each row's tick state.
        /// </summary>
        private void DataBind(MessageType messageType)
        {
            m_messageList = new DataTable();
            m_messageList.Columns.Add(new DataColumn("DATA", typeof(MessageData)) { Caption = @"~H_" + @"DATA" });
            m_messageList.Columns.Add(new DataColumn("CHECKED", typeof(bool)) { Caption = @"~CHK_M" });
            m_messageList.Columns.Add(new DataColumn("STATE", typeof(Image)) { Caption = @"!" });
            m_messageList.Columns.Add(new DataColumn("IMAGE", typeof(Image)) { Caption = @"" });
            m_messageList.Columns.Add(new DataColumn("ATTACHMENT", typeof(Image)) { Caption = @"@" });
            m_messageList.Columns.Add(messageType == MessageType.Income
                                          ? new DataColumn("SENDER", typeof(string)) { Caption = @"От" }
                                          : new DataColumn("SENDTO", typeof(string)) { Caption = @"Кому" });

            if (messageType == MessageType.Income || messageType == MessageType.Outcome)
                m_messageList.Columns.Add(new DataColumn("DATE", typeof(DateTime)) { Caption = @"Отправлено" });
            m_messageList.Columns.Add(new DataColumn("THEME", typeof(string)) { Caption = @"Тема" });
            if (messageType == MessageType.Outcome)
                m_messageList.Columns.Add(new DataColumn("NOT_DELIVERED", typeof(string)) { Caption = @"Не доставлено" });

            // Filling must follow the column setup, because rows are written by column name and an
            // absent column, such as DATE for drafts, would fail.
            FillMessageList(messageType);
            SetRowFont(messageType);
            
        }

        /// <summary>
        /// Reads every message in the outcome, which must be a MessageListOutcome or the cast
        /// throws. Only messages of the requested type are kept; all others are skipped.
        /// </summary>
        private void FillMessageList(MessageType messageType)
        {
            m_messageList.Clear();
            foreach (MessageData messageData in ((MessageListOutcome)OutcomeInfo.Outcome).Messages)
            {
                if (messageData.Type != messageType)
                {
                    continue;
                }
                DataRow row = m_messageList.NewRow();
                row["CHECKED"] = false;
                row["DATA"] = messageData;
                // Only messages in the Error state get a state icon; all others store DBNull so
                // the cell stays empty.
                row["STATE"] = messageData.State == MessageState.Error
                                                ? (object)ResourceProvider.ResourceProvider.LoadImage("WOW")
                                                : DBNull.Value;
                // Drafts always get the read icon. Other messages get the unread icon only while
                // IsRead is false.
                row["IMAGE"] = !messageData.IsRead && messageData.Type != MessageType.Draft
                                        ? ResourceProvider.ResourceProvider.LoadImage("message")
                                        : ResourceProvider.ResourceProvider.LoadImage("message_read");

                // A null or empty attachment list both leave the cell as DBNull.
                row["ATTACHMENT"] = messageData.AttachedFiles != null && messageData.AttachedFiles.Count > 0
                                        ? (object)ResourceProvider.ResourceProvider.LoadImage("message_attach")
                                        : DBNull.Value;

                // The column name comes from the field and the value from the parameter. They
                // agree because Draw and RefreshView assign the field before calling DataBind with
                // it.
                row[m_messageType == MessageType.Income ? "SENDER" : "SENDTO"] = messageType == MessageType.Income
                                                                                     ? messageData.Sender.Value
                                                                                     : GetRecipients(messageData.SendTo);

                if (messageType == MessageType.Income || messageType == MessageType.Outcome)
                {
                    row["DATE"] = messageData.Date;
                }
                row["THEME"] = messageData.Theme;
                if (messageType == MessageType.Outcome)
                {
                    row["NOT_DELIVERED"] = GetNotDelivered(messageData.NotReadUsers);
                }

                m_messageList.Rows.Add(row);
            }
        }

        private void SetRowFont(MessageType messageType)
        {
            if (messageType == MessageType.Draft)
            {
            }
        }

        /// <summary>
        /// Joins one name per user id key, in the dictionary's key order, with ", " between names.
        /// An empty dictionary gives an empty string.
        /// </summary>
        private string GetRecipients(Dictionary<int, string[]> sendTo)
        {
            return string.Join(", ", ((IEnumerable<int>)sendTo.Keys).Select((uid) => { return Allabex.Core.DomainControllers.Presenters.SelectedUsersGroupsExtender.GetName(sendTo, uid); }).ToArray<string>());
        }

        /// <summary>
        /// A separator is added only once the text is non-empty, so leading empty names produce no
        /// leading comma. For example, "", "a", "b" gives "a, b". An empty sequence gives an empty
        /// string.
        /// </summary>
        private static string GetNotDelivered(IEnumerable<string> notReadUsers)
        {
            var notDelivered = string.Empty;
            foreach (var notReadUser in notReadUsers)
            {
                if (!string.IsNullOrEmpty(notDelivered))
                {
                    notDelivered += ", ";
                }
                notDelivered += notReadUser;
            }
            return notDelivered;
        }

        #region Event handlers

        private void UltraGrid_BeforeRowActivate(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }


        private void UltraGrid_AfterRowActivate(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// With nothing checked, a prompt is shown and nothing is raised. After confirmation, in
        /// the incoming folder each unread checked message is marked read and announced with
        /// MessageRead. Then one MessageRemove carries the whole checked list. Messages already
        /// read are skipped for MessageRead but still removed.
        /// </summary>
        private void RemoveMessages()
        {
            var checkedMessages = GetCheckedMessages();
            if (checkedMessages.Count == 0)
            {
                ChooseBox.Show("Выберите сообщения", "Внимание", ChooseIcons.Question);
                return;
            }

            // The singular question is used for exactly one message, the plural for more.
            if (ChooseBox.Show(checkedMessages.Count <= 1 ? "Удалить сообщение?" : "Удалить отмеченные сообщения?",
                               "Внимание", ChooseBoxButtons.YesNo, ChooseIcons.Question) == ChooseBoxDialogResult.Yes)
            {
                if (m_messageType == MessageType.Income)
                {
                    foreach (var data in checkedMessages)
                    {
                        if (data.IsRead)
                        {
                            continue;
                        }
                        data.IsRead = true;
                        if (MessageRead != null)
                            MessageRead(this, new MessageActionEventArgs(data));
                    }
                }

                if (MessageRemove != null)
                    MessageRemove(this, new MessageRemoveEventArgs(checkedMessages));
            }
        }

        /// <summary>
        /// The checked list is handed over through the outcome's Tag, not through the event
        /// arguments. MessageSend then carries the whole OutcomeInfo. An empty selection stops at
        /// the prompt.
        /// </summary>
        private void SendMessages()
        {
            var checkedMessages = GetCheckedMessages();
            if (checkedMessages.Count == 0)
            {
                ChooseBox.Show("Выберите сообщения", "Внимание", ChooseIcons.Question);
                return;
            }
            ((MessageListOutcome)OutcomeInfo.Outcome).Tag = checkedMessages;
                        
            if (MessageSend != null)
                MessageSend(this, new ViewEventArgs(OutcomeInfo));
        }

        private List<MessageData> GetCheckedMessages()
        {
            return null;
        }


        private void SwitchSplitterOrientation()
        {
        }
        #endregion

        #region Profile saving

        private void SaveGridProfile()
        {
            
        }

        /// <summary>
        /// Keys take the form "FORM_" + Name + "_" + splitter name, for example
        /// "FORM_MessageListViewUI_splitContainer". LoadProfile builds identical keys, so the two
        /// must change together.
        /// </summary>
        protected override void SaveProfile()
        {
            base.SaveProfile();
            SplitterUtils.SaveProfile(splitContainer, String.Format("FORM_{0}", Name) + "_" + splitContainer.Name);
            SplitterUtils.SaveProfile(splitContainerAttach, String.Format("FORM_{0}", Name) + "_" + splitContainerAttach.Name);
            SaveGridProfile();
        }

        private void LoadGridProfile()
        {
            
        }

        /// <summary>
        /// Restores the splitters under the same keys SaveProfile writes, then the grid profile.
        /// </summary>
        protected override void LoadProfile()
        {
            base.LoadProfile();
            SplitterUtils.LoadProfile(splitContainer, String.Format("FORM_{0}", Name) + "_" + splitContainer.Name);
            SplitterUtils.LoadProfile(splitContainerAttach, String.Format("FORM_{0}", Name) + "_" + splitContainerAttach.Name);
            LoadGridProfile();
        }


        #endregion

        #region Tools events

        private void MessageListViewUI_Shown(object sender, EventArgs e)
        {
        }

        #endregion Tools events

        #region Attachments

        /// <summary>
        /// The toolbar's open action delegates entirely to OpenFile.
        /// </summary>
        private void btnOpen_Click(object sender, EventArgs e)
        {
            OpenFile();
        }

        private void OpenFile()
        {
        }

        #endregion

        /// <summary>
        /// Every navigation node gets true, so no toolbar tool is disabled by node.
        /// </summary>
        public bool IsEnabledTool(Tree.INode<DomainObjects.Nodes.INavigationItem> node)
        {
            return true;
        }

        public void CheckGrid(Allabex.Core.Views.CheckingMode mode)
        {
        }
        #endregion

        /// <summary>
        /// Disposing the container also disposes the image list and toolbars manager, because both
        /// were constructed with it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code   
        
        /// <summary>
        /// Owner of the components created with it in InitializeComponent; released in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Allabex.Core.MonoViews.Controls.KSPanel ksPanel1;
        /// <summary>
        /// Its splitter position is persisted by SaveProfile and LoadProfile under its Name.
        /// </summary>
        private Allabex.Core.MonoControls.SplitContainer.MonoSplitContainer splitContainer;
        /// <summary>
        /// Each tool key appears twice: once as an instance in the toolbar, and once as a shared
        /// definition in the manager's Tools, which holds the caption. SetProperties changes
        /// visibility through SharedProps, so every instance of a key follows.
        /// </summary>
        private Allabex.Core.MonoControls.ToolBar.ToolbarsManager utmMessageList;
        private Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea _MessageListViewUI_Toolbars_Dock_Area_Left;
        private Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea _MessageListViewUI_Toolbars_Dock_Area_Right;
        private Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea _MessageListViewUI_Toolbars_Dock_Area_Top;
        private Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea _MessageListViewUI_Toolbars_Dock_Area_Bottom;
        private Allabex.Core.MonoControls.MonoPanel panel1;
        /// <summary>
        /// Its height after scaling is what m_headerHeight records and SetProperties restores.
        /// </summary>
        private Allabex.Core.MonoControls.MonoPanel upHeader;
        private Allabex.Core.MonoControls.MonoPanel panel2;
        private Allabex.Core.MonoViews.Controls.KSSeparatorLine ksSeparatorLine;
        /// <summary>
        /// Persisted alongside splitContainer, with its own key built from its Name.
        /// </summary>
        private Allabex.Core.MonoControls.SplitContainer.MonoSplitContainer splitContainerAttach;
        private Allabex.Core.MonoControls.MonoImageList imageList;
        private Allabex.Core.MonoControls.MonoPanel panel3;
        
        
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Allabex.Core.MonoControls.MonoAppearance monoAppearance1 = new Allabex.Core.MonoControls.MonoAppearance();
            Allabex.Core.MonoControls.MonoAppearance monoAppearance2 = new Allabex.Core.MonoControls.MonoAppearance();
            Allabex.Core.MonoControls.MonoAppearance monoAppearance3 = new Allabex.Core.MonoControls.MonoAppearance();
            Allabex.Core.MonoControls.MonoAppearance monoAppearance4 = new Allabex.Core.MonoControls.MonoAppearance();
            Allabex.Core.MonoControls.ToolBar.Toolbar toolbar1 = new Allabex.Core.MonoControls.ToolBar.Toolbar("UltraToolbar1");
            Allabex.Core.MonoControls.ToolBar.ButtonTool buttonTool1 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnCreate");
            Allabex.Core.MonoControls.ToolBar.ButtonTool buttonTool2 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnOpen");
            Allabex.Core.MonoControls.ToolBar.ButtonTool buttonTool3 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnRemove");
            Allabex.Core.MonoControls.ToolBar.ButtonTool buttonTool4 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnReply");
            Allabex.Core.MonoControls.ToolBar.ButtonTool buttonTool5 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnForward");
            Allabex.Core.MonoControls.ToolBar.ButtonTool buttonTool6 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnSend");
            Allabex.Core.MonoControls.ToolBar.PopupMenuTool popupMenuTool1 = new Allabex.Core.MonoControls.ToolBar.PopupMenuTool("btnInverse");
            Allabex.Core.MonoControls.ToolBar.ButtonTool buttonTool7 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnUnmarkAll");
            Allabex.Core.MonoControls.ToolBar.ButtonTool buttonTool8 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnOrientation");
            Allabex.Core.MonoControls.ToolBar.ButtonTool buttonTool9 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnCreate");
            Allabex.Core.MonoControls.ToolBar.ButtonTool buttonTool10 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnRemove");
            Allabex.Core.MonoControls.ToolBar.ButtonTool buttonTool11 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnReply");
            Allabex.Core.MonoControls.ToolBar.ButtonTool buttonTool12 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnSend");
            Allabex.Core.MonoControls.ToolBar.ButtonTool buttonTool13 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnOpen");
            Allabex.Core.MonoControls.ToolBar.PopupMenuTool popupMenuTool2 = new Allabex.Core.MonoControls.ToolBar.PopupMenuTool("btnInverse");
            Allabex.Core.MonoControls.ToolBar.ButtonTool buttonTool14 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnMarkAll");
            Allabex.Core.MonoControls.ToolBar.ButtonTool buttonTool15 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnMarkTop");
            Allabex.Core.MonoControls.ToolBar.ButtonTool buttonTool16 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnMarkRest");
            Allabex.Core.MonoControls.ToolBar.ButtonTool buttonTool17 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnMarkBetween");
            Allabex.Core.MonoControls.ToolBar.ButtonTool buttonTool18 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnUnmarkAll");
            Allabex.Core.MonoControls.ToolBar.ButtonTool buttonTool19 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnMarkAll");
            Allabex.Core.MonoControls.ToolBar.ButtonTool buttonTool20 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnMarkTop");
            Allabex.Core.MonoControls.ToolBar.ButtonTool buttonTool21 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnMarkRest");
            Allabex.Core.MonoControls.ToolBar.ButtonTool buttonTool22 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnMarkBetween");
            Allabex.Core.MonoControls.ToolBar.ButtonTool buttonTool23 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnOrientation");
            Allabex.Core.MonoControls.ToolBar.ButtonTool buttonTool24 = new Allabex.Core.MonoControls.ToolBar.ButtonTool("btnForward");
            
            this.ksPanel1 = new Allabex.Core.MonoViews.Controls.KSPanel();
            this.splitContainer = new Allabex.Core.MonoControls.SplitContainer.MonoSplitContainer();
            this.panel1 = new Allabex.Core.MonoControls.MonoPanel();
            this.splitContainerAttach = new Allabex.Core.MonoControls.SplitContainer.MonoSplitContainer();
            this.imageList = new Allabex.Core.MonoControls.MonoImageList(this.components);
            this.panel3 = new Allabex.Core.MonoControls.MonoPanel();
            this.upHeader = new Allabex.Core.MonoControls.MonoPanel();
            this.panel2 = new Allabex.Core.MonoControls.MonoPanel();
            this.ksSeparatorLine = new Allabex.Core.MonoViews.Controls.KSSeparatorLine();
            this.utmMessageList = new Allabex.Core.MonoControls.ToolBar.ToolbarsManager(this.components);
            this._MessageListViewUI_Toolbars_Dock_Area_Left = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
            this._MessageListViewUI_Toolbars_Dock_Area_Right = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
            this._MessageListViewUI_Toolbars_Dock_Area_Top = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
            this._MessageListViewUI_Toolbars_Dock_Area_Bottom = new Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea();
            this.ksPanel1.AutoScroll = false;
            this.ksPanel1.Controls.Add(this.splitContainer);
            this.ksPanel1.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
            this.ksPanel1.Location = new System.Drawing.Point(0, 27);
            this.ksPanel1.Name = "ksPanel1";
            this.ksPanel1.Size = new System.Drawing.Size(792, 539);
            this.ksPanel1.TabIndex = 0;
            
            this.splitContainer.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
            this.splitContainer.Location = new System.Drawing.Point(0, 0);
            this.splitContainer.Name = "splitContainer";
            this.splitContainer.Orientation = Allabex.Core.MonoControls.MonoOrientation.Vertical;
            this.splitContainer.Panel2.Controls.Add(this.panel1);
            this.splitContainer.Panel2.Controls.Add(this.upHeader);
            this.splitContainer.Size = new System.Drawing.Size(792, 539);
            this.splitContainer.TabIndex = 0;
            
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.splitContainerAttach);
            this.panel1.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 74);
            this.panel1.Name = "panel1";
            this.panel1.Padding = new Allabex.Core.MonoControls.MonoPadding(5);
            this.panel1.Size = new System.Drawing.Size(792, 194);
            this.panel1.TabIndex = 8;
            
            this.splitContainerAttach.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(171)))), ((int)(((byte)(193)))), ((int)(((byte)(222)))));
            this.splitContainerAttach.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
            this.splitContainerAttach.Location = new System.Drawing.Point(5, 5);
            this.splitContainerAttach.Name = "splitContainerAttach";
            this.splitContainerAttach.Orientation = Allabex.Core.MonoControls.MonoOrientation.Vertical;
            this.splitContainerAttach.Panel1.BackColor = System.Drawing.Color.White;
            this.splitContainerAttach.Panel1.Padding = new Allabex.Core.MonoControls.MonoPadding(5, 0, 5, 0);
            this.splitContainerAttach.Panel2.Controls.Add(this.panel3);
            this.splitContainerAttach.Size = new System.Drawing.Size(782, 184);
            this.splitContainerAttach.TabIndex = 0;

            this.imageList.ColorDepth = Allabex.Core.MonoControls.MonoColorDepth.Depth8Bit;
            this.imageList.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            
            this.panel3.BackColor = System.Drawing.Color.White;
            this.panel3.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Name = "panel3";
            this.panel3.Padding = new Allabex.Core.MonoControls.MonoPadding(5, 5, 0, 0);
            this.panel3.Size = new System.Drawing.Size(782, 184);
            this.panel3.TabIndex = 0;
            
            monoAppearance1.BackColor = System.Drawing.Color.White;
            monoAppearance1.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(171)))), ((int)(((byte)(193)))), ((int)(((byte)(222)))));
            
            this.panel2.Controls.Add(this.ksSeparatorLine);
            this.panel2.Dock = Allabex.Core.MonoControls.MonoDockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(0, 72);
            this.panel2.Margin = new Allabex.Core.MonoControls.MonoPadding(2);
            this.panel2.Name = "panel2";
            this.panel2.Padding = new Allabex.Core.MonoControls.MonoPadding(4, 0, 4, 0);
            this.panel2.Size = new System.Drawing.Size(792, 2);
            this.panel2.TabIndex = 14;
            
            this.ksSeparatorLine.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
            this.ksSeparatorLine.Location = new System.Drawing.Point(4, 0);
            this.ksSeparatorLine.Name = "ksSeparatorLine";
            this.ksSeparatorLine.Orientation = Allabex.Core.MonoControls.MonoOrientation.Vertical;
            this.ksSeparatorLine.Size = new System.Drawing.Size(784, 2);
            this.ksSeparatorLine.TabIndex = 13;
            this.ksSeparatorLine.TabStop = false;
            
            buttonTool2.InstanceProps.IsFirstInGroup = true;
            popupMenuTool1.InstanceProps.IsFirstInGroup = true;
            buttonTool8.InstanceProps.IsFirstInGroup = true;

            toolbar1.Tools.AddRange(new Allabex.Core.MonoControls.ToolBar.ToolBase[] {
            buttonTool1,
            buttonTool2,
            buttonTool3,
            buttonTool4,
            buttonTool5,
            buttonTool6,
            popupMenuTool1,
            buttonTool7,
            buttonTool8
            });

            this.utmMessageList.Toolbars.AddRange(new Allabex.Core.MonoControls.ToolBar.Toolbar[] {
            toolbar1});

            buttonTool9.SharedProps.Caption = "Создать";
            buttonTool9.SharedProps.DisplayStyle = Allabex.Core.MonoControls.ToolBar.ToolDisplayStyle.Image;
            buttonTool10.SharedProps.Caption = "Удалить";
            buttonTool11.SharedProps.Caption = "Ответить";
            buttonTool12.SharedProps.Caption = "Отправить";
            buttonTool13.SharedProps.Caption = "Открыть";

            popupMenuTool2.DropDownArrowStyle = Allabex.Core.MonoControls.ToolBar.DropDownArrowStyle.Small;
            popupMenuTool2.SharedProps.Caption = "Инверсия";
            popupMenuTool2.SharedProps.DisplayStyle = Allabex.Core.MonoControls.ToolBar.ToolDisplayStyle.ImageAndText;

            popupMenuTool2.Tools.AddRange(new Allabex.Core.MonoControls.ToolBar.ToolBase[] {
            buttonTool14,
            buttonTool15,
            buttonTool16,
            buttonTool17});
            buttonTool18.SharedProps.Caption = "Разметить все";
            buttonTool19.SharedProps.Caption = "Отметить все";
            buttonTool20.SharedProps.Caption = "С начала до текущей строки";
            buttonTool21.SharedProps.Caption = "С текущей до конца";
            buttonTool22.SharedProps.Caption = "Между отмеченными";
            buttonTool23.SharedProps.Caption = "Переключить область чтения";
            buttonTool24.SharedProps.Caption = "Переслать";
            this.utmMessageList.Tools.AddRange(new Allabex.Core.MonoControls.ToolBar.ToolBase[] {
            buttonTool9,
            buttonTool10,
            buttonTool11,
            buttonTool12,
            buttonTool13,
            popupMenuTool2,
            buttonTool18,
            buttonTool19,
            buttonTool20,
            buttonTool21,
            buttonTool22,
            buttonTool23,
            buttonTool24});
              
            this._MessageListViewUI_Toolbars_Dock_Area_Left.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Left;
            this._MessageListViewUI_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._MessageListViewUI_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 52);
            this._MessageListViewUI_Toolbars_Dock_Area_Left.Name = "_MessageListViewUI_Toolbars_Dock_Area_Left";
            this._MessageListViewUI_Toolbars_Dock_Area_Left.ToolbarsManager = this.utmMessageList;
            
            this._MessageListViewUI_Toolbars_Dock_Area_Right.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Right;
            this._MessageListViewUI_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._MessageListViewUI_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(792, 52);
            this._MessageListViewUI_Toolbars_Dock_Area_Right.Name = "_MessageListViewUI_Toolbars_Dock_Area_Right";
            this._MessageListViewUI_Toolbars_Dock_Area_Right.ToolbarsManager = this.utmMessageList;
            
            this._MessageListViewUI_Toolbars_Dock_Area_Top.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Top;
            this._MessageListViewUI_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._MessageListViewUI_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._MessageListViewUI_Toolbars_Dock_Area_Top.Name = "_MessageListViewUI_Toolbars_Dock_Area_Top";
            this._MessageListViewUI_Toolbars_Dock_Area_Top.ToolbarsManager = this.utmMessageList;
            
            this._MessageListViewUI_Toolbars_Dock_Area_Bottom.DockedPosition = Allabex.Core.MonoControls.ToolBar.DockedPosition.Bottom;
            this._MessageListViewUI_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._MessageListViewUI_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 566);
            this._MessageListViewUI_Toolbars_Dock_Area_Bottom.Name = "_MessageListViewUI_Toolbars_Dock_Area_Bottom";
            this._MessageListViewUI_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.utmMessageList;
            
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = Allabex.Core.MonoControls.AutoScaleMode.Font;
            this.Size = new System.Drawing.Size(792, 566);
            this.Controls.Add(this.ksPanel1);
            this.Controls.Add(this._MessageListViewUI_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._MessageListViewUI_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._MessageListViewUI_Toolbars_Dock_Area_Bottom);
            this.Controls.Add(this._MessageListViewUI_Toolbars_Dock_Area_Top);
            this.Name = "MessageListViewUI";
            this.Shown += new System.EventHandler(this.MessageListViewUI_Shown);
        }
        #endregion


    }
}
