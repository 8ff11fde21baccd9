namespace DradaLor
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using System.ComponentModel;
    using System.Drawing;
    using System.Resources;
    using DradaLor.Properties;
    using DradaLor.Controls;

    public partial class MainForm
    {
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(
                typeof(MainForm));
            this.imageListSlots = new ImageList(this.components);
            this.containersImageList = new ImageList(this.components);
            this.tabsImageList = new ImageList(this.components);
            this.notifyIcon = new NotifyIcon(this.components);
            this.trayContextMenu = new ContextMenuStrip(this.components);
            this.showTrayMenuItem = new ToolStripMenuItem();
            this.hideTrayMenuItem = new ToolStripMenuItem();
            this.exitTrayMenuItem = new ToolStripMenuItem();
            this.copyParameterContextMenu = new ContextMenuStrip(this.components);
            this.copyAllMenuItem = new ToolStripMenuItem();
            this.copyValueMenuItem = new ToolStripMenuItem();
            this.pictureBox1 = new PictureBox();
            this.headerPanel = new Panel();
            this.ibtnSettings = new ImageButton();
            this.mainPanel = new Panel();
            this.contentPanel = new Panel();
            this.mainTabControl = new TabControl();
            this.tokenTab = new TabPage();
            this.tokenTablePanel = new TableLayoutPanel();
            this.menuTokenPanel = new Panel();
            this.menuToken = new MenuStrip();
            this.loginMenuItem = new ToolStripMenuItem();
            this.logoutMenuItem = new ToolStripMenuItem();
            this.initTokenMenuItem = new ToolStripMenuItem();
            this.clearTokenMenuItem = new ToolStripMenuItem();
            this.changePinMenuItem = new ToolStripMenuItem();
            this.unlockPinMenuItem = new ToolStripMenuItem();
            this.enrollFingerprintsMenuItem = new ToolStripMenuItem();
            this.lbNoToken = new System.Windows.Forms.Label();
            this.slotTokenPanel = new Panel();
            this.pbNoToken = new PictureBox();
            this.lvSlotToken = new ListView();
            this.columnHeader1 = new ColumnHeader();
            this.columnHeader2 = new ColumnHeader();
            this.dataTab = new TabPage();
            this.dataTablePanel = new TableLayoutPanel();
            this.menuData = new MenuStrip();
            this.dataLoginMenuItem = new ToolStripMenuItem();
            this.dataLogoutMenuItem = new ToolStripMenuItem();
            this.refreshDataMenuItem = new ToolStripMenuItem();
            this.addNewDataMenuItem = new ToolStripMenuItem();
            this.editDataMenuItem = new ToolStripMenuItem();
            this.deleteDataMenuItem = new ToolStripMenuItem();
            this.lvData = new ListView();
            this.columnHeader5 = new ColumnHeader();
            this.columnHeader11 = new ColumnHeader();
            this.containersTab = new TabPage();
            this.containersTablePanel = new TableLayoutPanel();
            this.menuContainers = new MenuStrip();
            this.containersLoginMenuItem = new ToolStripMenuItem();
            this.containersLogoutMenuItem = new ToolStripMenuItem();
            this.refreshContainersMenuItem = new ToolStripMenuItem();
            this.addContainerMenuItem = new ToolStripMenuItem();
            this.viewContainerMenuItem = new ToolStripMenuItem();
            this.renameContainerMenuItem = new ToolStripMenuItem();
            this.deleteContainerMenuItem = new ToolStripMenuItem();
            this.extendContainerMenuItem = new ToolStripMenuItem();
            this.tvContainers = new NoDoubleClickExpandingTreeView();
            this.keysTab = new TabPage();
            this.keysTablePanel = new TableLayoutPanel();
            this.menuKeys = new MenuStrip();
            this.keysLoginMenuItem = new ToolStripMenuItem();
            this.keysLogoutMenuItem = new ToolStripMenuItem();
            this.refreshKeysMenuItem = new ToolStripMenuItem();
            this.storeKeyMenuItem = new ToolStripMenuItem();
            this.generateKeyMenuItem = new ToolStripMenuItem();
            this.generateKeyPairMenuItem = new ToolStripMenuItem();
            this.viewKeyMenuItem = new ToolStripMenuItem();
            this.deleteKeyMenuItem = new ToolStripMenuItem();
            this.certificateRequestMenuItem = new ToolStripMenuItem();
            this.tvKeys = new NoDoubleClickExpandingTreeView();
            this.certificatesTab = new TabPage();
            this.certificatesTablePanel = new TableLayoutPanel();
            this.menuCertificates = new MenuStrip();
            this.certificatesLoginMenuItem = new ToolStripMenuItem();
            this.certificatesLogoutMenuItem = new ToolStripMenuItem();
            this.refreshCertificatesMenuItem = new ToolStripMenuItem();
            this.addCertificateMenuItem = new ToolStripMenuItem();
            this.viewCertificateMenuItem = new ToolStripMenuItem();
            this.deleteCertificateMenuItem = new ToolStripMenuItem();
            this.tvCertificates = new NoDoubleClickExpandingTreeView();
            this.toolsTab = new TabPage();
            this.toolsTabControl = new ToolsTabControl();
            this.historyTab = new TabPage();
            this.tableLayoutPanelHistory = new TableLayoutPanel();
            this.lvHistory = new ListView();
            this.chTime = new ColumnHeader();
            this.chEvent = new ColumnHeader();
            this.chSource = new ColumnHeader();
            this.menuHistory = new MenuStrip();
            this.miHistoryLogin = new ToolStripMenuItem();
            this.miHistoryLogout = new ToolStripMenuItem();
            this.miHistoryUpdate = new ToolStripMenuItem();
            this.slotsPanel = new Panel();
            this.lvSlots = new DoubleBufferedListView();
            this.trayContextMenu.SuspendLayout();
            this.copyParameterContextMenu.SuspendLayout();
            ((ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.headerPanel.SuspendLayout();
            ((ISupportInitialize)(this.ibtnSettings)).BeginInit();
            this.mainPanel.SuspendLayout();
            this.contentPanel.SuspendLayout();
            this.mainTabControl.SuspendLayout();
            this.tokenTab.SuspendLayout();
            this.tokenTablePanel.SuspendLayout();
            this.menuTokenPanel.SuspendLayout();
            this.menuToken.SuspendLayout();
            this.slotTokenPanel.SuspendLayout();
            ((ISupportInitialize)(this.pbNoToken)).BeginInit();
            this.dataTab.SuspendLayout();
            this.dataTablePanel.SuspendLayout();
            this.menuData.SuspendLayout();
            this.containersTab.SuspendLayout();
            this.containersTablePanel.SuspendLayout();
            this.menuContainers.SuspendLayout();
            this.keysTab.SuspendLayout();
            this.keysTablePanel.SuspendLayout();
            this.menuKeys.SuspendLayout();
            this.certificatesTab.SuspendLayout();
            this.certificatesTablePanel.SuspendLayout();
            this.menuCertificates.SuspendLayout();
            this.toolsTab.SuspendLayout();
            this.historyTab.SuspendLayout();
            this.tableLayoutPanelHistory.SuspendLayout();
            this.menuHistory.SuspendLayout();
            this.slotsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // imageListSlots
            // 
            this.imageListSlots.ImageStream = ((ImageListStreamer)(resources.GetObject("imageListSlots.ImageStream")));
            this.imageListSlots.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListSlots.Images.SetKeyName(0, "card_empty_normal.png");
            this.imageListSlots.Images.SetKeyName(1, "card_empty_hover.png");
            this.imageListSlots.Images.SetKeyName(2, "card_empty_selected.png");
            this.imageListSlots.Images.SetKeyName(3, "card_unknown_normal.png");
            this.imageListSlots.Images.SetKeyName(4, "card_unknown_hover.png");
            this.imageListSlots.Images.SetKeyName(5, "card_unknown_selected.png");
            this.imageListSlots.Images.SetKeyName(6, "card_locked_normal.png");
            this.imageListSlots.Images.SetKeyName(7, "card_locked_hover.png");
            this.imageListSlots.Images.SetKeyName(8, "card_locked_selected.png");
            this.imageListSlots.Images.SetKeyName(9, "card_unlocked_normal.png");
            this.imageListSlots.Images.SetKeyName(CardHowerUnlockedSlotImage, "card_unlocked_hover.png");
            this.imageListSlots.Images.SetKeyName(CardSelectedUnlockedSlotImage, "card_unlocked_selected.png");
            this.imageListSlots.Images.SetKeyName(TokenNormalLockedSlotImage, "token_locked_normal.png");
            this.imageListSlots.Images.SetKeyName(TokenHowerLockedSlotImage, "token_locked_hover.png");
            this.imageListSlots.Images.SetKeyName(TokenSelectedLockedSlotImage, "token_locked_selected.png");
            this.imageListSlots.Images.SetKeyName(15, "token_unlocked_normal.png");
            this.imageListSlots.Images.SetKeyName(16, "token_unlocked_hover.png");
            this.imageListSlots.Images.SetKeyName(TokenSelectedUnlockedSlotImage, "token_unlocked_selected.png");
            this.imageListSlots.Images.SetKeyName(TokenNormalEmptySlotImage, "token_empty_normal.png");
            this.imageListSlots.Images.SetKeyName(TokenHowerEmptySlotImage, "token_empty_hover.png");
            this.imageListSlots.Images.SetKeyName(TokenSelectedEmptySlotImage, "token_empty_selected.png");
            this.imageListSlots.Images.SetKeyName(DorsarioTokenNormalLockedSlotImage, "dorsario_token_locked_normal.png");
            this.imageListSlots.Images.SetKeyName(DorsarioTokenHowerLockedSlotImage, "dorsario_token_locked_hover.png");
            this.imageListSlots.Images.SetKeyName(DorsarioTokenSelectedLockedSlotImage, "dorsario_token_locked_selected.png");
            this.imageListSlots.Images.SetKeyName(DorsarioTokenNormalUnlockedSlotImage, "dorsario_token_unlocked_normal.png");
            this.imageListSlots.Images.SetKeyName(DorsarioTokenHowerUnlockedSlotImage, "dorsario_token_unlocked_hover.png");
            this.imageListSlots.Images.SetKeyName(DorsarioTokenSelectedUnlockedSlotImage, "dorsario_token_unlocked_selected.png");
            this.imageListSlots.Images.SetKeyName(DorsarioTokenNormalEmptySlotImage, "dorsario_token_empty_normal.png");
            this.imageListSlots.Images.SetKeyName(DorsarioTokenHowerEmptySlotImage, "dorsario_token_empty_hover.png");
            this.imageListSlots.Images.SetKeyName(DorsarioTokenSelectedEmptySlotImage, "dorsario_token_empty_selected.png");
            // 
            // containersImageList
            // 
            this.containersImageList.ImageStream = ((ImageListStreamer)(resources.GetObject("containersImageList.ImageStream")));
            this.containersImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.containersImageList.Images.SetKeyName(0, "box.png");
            this.containersImageList.Images.SetKeyName(1, "certificate.png");
            this.containersImageList.Images.SetKeyName(2, "key.png");
            this.containersImageList.Images.SetKeyName(3, "key_pair_v2.png");
            this.containersImageList.Images.SetKeyName(4, "box2.png");
            // 
            // tabsImageList
            // 
            this.tabsImageList.ImageStream = ((ImageListStreamer)(resources.GetObject("tabsImageList.ImageStream")));
            this.tabsImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.tabsImageList.Images.SetKeyName(0, "data.png");
            this.tabsImageList.Images.SetKeyName(1, "container.png");
            this.tabsImageList.Images.SetKeyName(2, "certificates.png");
            this.tabsImageList.Images.SetKeyName(3, "keys.png");
            this.tabsImageList.Images.SetKeyName(4, "token.png");
            // 
            // notifyIcon
            // 
            this.notifyIcon.ContextMenuStrip = this.trayContextMenu;
            resources.ApplyResources(this.notifyIcon, "notifyIcon");
            this.notifyIcon.MouseClick += new MouseEventHandler(this.notifyIcon_MouseClick);
            // 
            // trayContextMenu
            // 
            this.trayContextMenu.Items.AddRange(
                new ToolStripItem[]
                    {
                        this.showTrayMenuItem,
                        this.hideTrayMenuItem,
                        this.exitTrayMenuItem
                    });
            this.trayContextMenu.Name = "trayContextMenu";
            resources.ApplyResources(this.trayContextMenu, "trayContextMenu");
            // 
            // showTrayMenuItem
            // 
            this.showTrayMenuItem.Name = "showTrayMenuItem";
            resources.ApplyResources(this.showTrayMenuItem, "showTrayMenuItem");
            this.showTrayMenuItem.Click += new EventHandler(this.showTrayMenuItem_Click);
            // 
            // hideTrayMenuItem
            // 
            this.hideTrayMenuItem.Name = "hideTrayMenuItem";
            resources.ApplyResources(this.hideTrayMenuItem, "hideTrayMenuItem");
            this.hideTrayMenuItem.Click += new EventHandler(this.hideTrayMenuItem_Click);
            // 
            // exitTrayMenuItem
            // 
            this.exitTrayMenuItem.Name = "exitTrayMenuItem";
            resources.ApplyResources(this.exitTrayMenuItem, "exitTrayMenuItem");
            this.exitTrayMenuItem.Click += new EventHandler(this.exitTrayMenuItem_Click);
            // 
            // copyParameterContextMenu
            // 
            this.copyParameterContextMenu.Items.AddRange(
                new ToolStripItem[]
                    {
                        this.copyAllMenuItem,
                        this.copyValueMenuItem
                    });
            this.copyParameterContextMenu.Name = "copyParameterContextMenu";
            resources.ApplyResources(this.copyParameterContextMenu, "copyParameterContextMenu");
            // 
            // copyAllMenuItem
            // 
            this.copyAllMenuItem.Name = "copyAllMenuItem";
            resources.ApplyResources(this.copyAllMenuItem, "copyAllMenuItem");
            this.copyAllMenuItem.Click += new EventHandler(this.copyAllMenuItem_Click);
            // 
            // copyValueMenuItem
            // 
            this.copyValueMenuItem.Name = "copyValueMenuItem";
            resources.ApplyResources(this.copyValueMenuItem, "copyValueMenuItem");
            this.copyValueMenuItem.Click += new EventHandler(this.copyValueMenuItem_Click);
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // headerPanel
            // 
            this.headerPanel.BackColor = Color.White;
            resources.ApplyResources(this.headerPanel, "headerPanel");
            this.headerPanel.Controls.Add(this.ibtnSettings);
            this.headerPanel.Controls.Add(this.pictureBox1);
            this.headerPanel.Name = "headerPanel";
            // 
            // ibtnSettings
            // 
            resources.ApplyResources(this.ibtnSettings, "ibtnSettings");
            this.ibtnSettings.DialogResult = DialogResult.None;
            this.ibtnSettings.DownImage = Resources.settings_click;
            this.ibtnSettings.HoverImage = Resources.settings_hover;
            this.ibtnSettings.Name = "ibtnSettings";
            this.ibtnSettings.NormalImage = Resources.settings_normal;
            this.ibtnSettings.TabStop = false;
            this.ibtnSettings.Click += new EventHandler(this.btnSettings_Click);
            // 
            // mainPanel
            // 
            resources.ApplyResources(this.mainPanel, "mainPanel");
            this.mainPanel.BackColor = Color.White;
            this.mainPanel.Controls.Add(this.contentPanel);
            this.mainPanel.Controls.Add(this.slotsPanel);
            this.mainPanel.Controls.Add(this.headerPanel);
            this.mainPanel.Name = "mainPanel";
            // 
            // contentPanel
            // 
            this.contentPanel.Controls.Add(this.mainTabControl);
            resources.ApplyResources(this.contentPanel, "contentPanel");
            this.contentPanel.Name = "contentPanel";
            // 
            // mainTabControl
            // 
            this.mainTabControl.Controls.Add(this.tokenTab);
            this.mainTabControl.Controls.Add(this.dataTab);
            this.mainTabControl.Controls.Add(this.containersTab);
            this.mainTabControl.Controls.Add(this.keysTab);
            this.mainTabControl.Controls.Add(this.certificatesTab);
            this.mainTabControl.Controls.Add(this.toolsTab);
            this.mainTabControl.Controls.Add(this.historyTab);
            resources.ApplyResources(this.mainTabControl, "mainTabControl");
            this.mainTabControl.Name = "mainTabControl";
            this.mainTabControl.SelectedIndex = 0;
            this.mainTabControl.SizeMode = TabSizeMode.Fixed;
            this.mainTabControl.SelectedIndexChanged += new EventHandler(this.mainTabControl_SelectedIndexChanged);
            // 
            // tokenTab
            // 
            this.tokenTab.Controls.Add(this.tokenTablePanel);
            resources.ApplyResources(this.tokenTab, "tokenTab");
            this.tokenTab.Name = "tokenTab";
            this.tokenTab.UseVisualStyleBackColor = true;
            // 
            // tokenTablePanel
            // 
            resources.ApplyResources(this.tokenTablePanel, "tokenTablePanel");
            this.tokenTablePanel.Controls.Add(this.menuTokenPanel, 0, 0);
            this.tokenTablePanel.Controls.Add(this.slotTokenPanel, 0, 1);
            this.tokenTablePanel.Name = "tokenTablePanel";
            // 
            // menuTokenPanel
            // 
            this.menuTokenPanel.Controls.Add(this.menuToken);
            this.menuTokenPanel.Controls.Add(this.lbNoToken);
            resources.ApplyResources(this.menuTokenPanel, "menuTokenPanel");
            this.menuTokenPanel.Name = "menuTokenPanel";
            // 
            // menuToken
            // 
            this.menuToken.BackColor = Color.Transparent;
            resources.ApplyResources(this.menuToken, "menuToken");
            this.menuToken.Items.AddRange(
                new ToolStripItem[]
                    {
                        this.loginMenuItem,
                        this.logoutMenuItem,
                        this.initTokenMenuItem,
                        this.clearTokenMenuItem,
                        this.changePinMenuItem,
                        this.unlockPinMenuItem,
                        this.enrollFingerprintsMenuItem
                    });
            this.menuToken.LayoutStyle = ToolStripLayoutStyle.Flow;
            this.menuToken.Name = "menuToken";
            this.menuToken.RenderMode = ToolStripRenderMode.System;
            // 
            // loginMenuItem
            // 
            this.loginMenuItem.BackgroundImage = ((Image)(Resources.yellow));
            resources.ApplyResources(this.loginMenuItem, "loginMenuItem");
            this.loginMenuItem.Image = ((Image)(Resources.unlocked));
            this.loginMenuItem.Name = "loginMenuItem";
            this.loginMenuItem.Click += new EventHandler(this.loginMenuItem_Click);
            // 
            // logoutMenuItem
            // 
            this.logoutMenuItem.BackColor = Color.Transparent;
            this.logoutMenuItem.BackgroundImage = ((Image)(Resources.yellow));
            resources.ApplyResources(this.logoutMenuItem, "logoutMenuItem");
            this.logoutMenuItem.Image = ((Image)(Resources.locked));
            this.logoutMenuItem.Name = "logoutMenuItem";
            this.logoutMenuItem.Click += new EventHandler(this.logoutMenuItem_Click);
            // 
            // initTokenMenuItem
            // 
            this.initTokenMenuItem.BackColor = Color.Transparent;
            this.initTokenMenuItem.Margin = new Padding(0, 2, 0, 0);
            this.initTokenMenuItem.Name = "initTokenMenuItem";
            resources.ApplyResources(this.initTokenMenuItem, "initTokenMenuItem");
            this.initTokenMenuItem.Click += new EventHandler(this.initTokenMenuItem_Click);
            // 
            // clearTokenMenuItem
            // 
            this.clearTokenMenuItem.Margin = new Padding(0, 2, 0, 0);
            this.clearTokenMenuItem.Name = "clearTokenMenuItem";
            resources.ApplyResources(this.clearTokenMenuItem, "clearTokenMenuItem");
            this.clearTokenMenuItem.Click += new EventHandler(this.clearTokenMenuItem_Click);
            // 
            // changePinMenuItem
            // 
            this.changePinMenuItem.Margin = new Padding(0, 2, 0, 0);
            this.changePinMenuItem.Name = "changePinMenuItem";
            resources.ApplyResources(this.changePinMenuItem, "changePinMenuItem");
            this.changePinMenuItem.Click += new EventHandler(this.changePinMenuItem_Click);
            // 
            // unlockPinMenuItem
            // 
            this.unlockPinMenuItem.Margin = new Padding(0, 2, 0, 0);
            this.unlockPinMenuItem.Name = "unlockPinMenuItem";
            resources.ApplyResources(this.unlockPinMenuItem, "unlockPinMenuItem");
            this.unlockPinMenuItem.Click += new EventHandler(this.unlockPinMenuItem_Click);
            // 
            // enrollFingerprintsMenuItem
            // 
            this.enrollFingerprintsMenuItem.Margin = new Padding(0, 2, 0, 0);
            this.enrollFingerprintsMenuItem.Name = "enrollFingerprintsMenuItem";
            resources.ApplyResources(this.enrollFingerprintsMenuItem, "enrollFingerprintsMenuItem");
            this.enrollFingerprintsMenuItem.Click += new EventHandler(this.enrollFingerprintsMenuItem_Click);
            // 
            // lbNoToken
            // 
            resources.ApplyResources(this.lbNoToken, "lbNoToken");
            this.lbNoToken.Name = "lbNoToken";
            // 
            // slotTokenPanel
            // 
            this.slotTokenPanel.Controls.Add(this.pbNoToken);
            this.slotTokenPanel.Controls.Add(this.lvSlotToken);
            resources.ApplyResources(this.slotTokenPanel, "slotTokenPanel");
            this.slotTokenPanel.Name = "slotTokenPanel";
            // 
            // pbNoToken
            // 
            resources.ApplyResources(this.pbNoToken, "pbNoToken");
            this.pbNoToken.Image = ((Image)(Resources.token_800));
            this.pbNoToken.Name = "pbNoToken";
            this.pbNoToken.TabStop = false;
            // 
            // lvSlotToken
            // 
            this.lvSlotToken.Columns.AddRange(
                new ColumnHeader[]
                    {
                        this.columnHeader1,
                        this.columnHeader2
                    });
            resources.ApplyResources(this.lvSlotToken, "lvSlotToken");
            this.lvSlotToken.FullRowSelect = true;
            this.lvSlotToken.GridLines = true;
            this.lvSlotToken.HeaderStyle = ColumnHeaderStyle.None;
            this.lvSlotToken.HideSelection = false;
            this.lvSlotToken.MultiSelect = false;
            this.lvSlotToken.Name = "lvSlotToken";
            this.lvSlotToken.UseCompatibleStateImageBehavior = false;
            this.lvSlotToken.View = View.Details;
            this.lvSlotToken.KeyUp += new KeyEventHandler(this.lvSlotToken_KeyUp);
            this.lvSlotToken.MouseClick += new MouseEventHandler(this.lvSlotToken_MouseClick);
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // columnHeader2
            // 
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            // 
            // dataTab
            // 
            this.dataTab.Controls.Add(this.dataTablePanel);
            resources.ApplyResources(this.dataTab, "dataTab");
            this.dataTab.Name = "dataTab";
            this.dataTab.UseVisualStyleBackColor = true;
            // 
            // dataTablePanel
            // 
            resources.ApplyResources(this.dataTablePanel, "dataTablePanel");
            this.dataTablePanel.Controls.Add(this.menuData, 0, 0);
            this.dataTablePanel.Controls.Add(this.lvData, 0, 1);
            this.dataTablePanel.Name = "dataTablePanel";
            // 
            // menuData
            // 
            this.menuData.BackColor = Color.Transparent;
            resources.ApplyResources(this.menuData, "menuData");
            this.menuData.Items.AddRange(
                new ToolStripItem[]
                    {
                        this.dataLoginMenuItem,
                        this.dataLogoutMenuItem,
                        this.refreshDataMenuItem,
                        this.addNewDataMenuItem,
                        this.editDataMenuItem,
                        this.deleteDataMenuItem,
                    });
            this.menuData.LayoutStyle = ToolStripLayoutStyle.Flow;
            this.menuData.Name = "menuData";
            this.menuData.RenderMode = ToolStripRenderMode.System;
            // 
            // dataLoginMenuItem
            // 
            this.dataLoginMenuItem.BackgroundImage = ((Image)(Resources.yellow));
            resources.ApplyResources(this.dataLoginMenuItem, "dataLoginMenuItem");
            this.dataLoginMenuItem.Image = ((Image)(Resources.unlocked));
            this.dataLoginMenuItem.Name = "dataLoginMenuItem";
            this.dataLoginMenuItem.Click += new EventHandler(this.loginMenuItem_Click);
            // 
            // dataLogoutMenuItem
            // 
            this.dataLogoutMenuItem.BackColor = Color.Transparent;
            this.dataLogoutMenuItem.BackgroundImage = ((Image)(Resources.yellow));
            resources.ApplyResources(this.dataLogoutMenuItem, "dataLogoutMenuItem");
            this.dataLogoutMenuItem.Image = ((Image)(Resources.locked));
            this.dataLogoutMenuItem.Name = "dataLogoutMenuItem";
            this.dataLogoutMenuItem.Click += new EventHandler(this.logoutMenuItem_Click);
            // 
            // refreshDataMenuItem
            // 
            resources.ApplyResources(this.refreshDataMenuItem, "refreshDataMenuItem");
            this.refreshDataMenuItem.Margin = new Padding(0, 2, 0, 0);
            this.refreshDataMenuItem.Name = "refreshDataMenuItem";
            this.refreshDataMenuItem.Click += new EventHandler(this.refreshDataMenuItem_Click);
            // 
            // addNewDataMenuItem
            // 
            this.addNewDataMenuItem.Margin = new Padding(0, 2, 0, 0);
            this.addNewDataMenuItem.Name = "addNewDataMenuItem";
            resources.ApplyResources(this.addNewDataMenuItem, "addNewDataMenuItem");
            this.addNewDataMenuItem.Click += new EventHandler(this.addNewDataMenuItem_Click);
            // 
            // editDataMenuItem
            // 
            this.editDataMenuItem.Margin = new Padding(0, 2, 0, 0);
            this.editDataMenuItem.Name = "editDataMenuItem";
            resources.ApplyResources(this.editDataMenuItem, "editDataMenuItem");
            this.editDataMenuItem.Click += new EventHandler(this.editDataMenuItem_Click);
            // 
            // deleteDataMenuItem
            // 
            this.deleteDataMenuItem.Margin = new Padding(0, 2, 0, 0);
            this.deleteDataMenuItem.Name = "deleteDataMenuItem";
            resources.ApplyResources(this.deleteDataMenuItem, "deleteDataMenuItem");
            this.deleteDataMenuItem.Click += new EventHandler(this.deleteDataMenuItem_Click);
            // 
            // lvData
            // 
            this.lvData.Columns.AddRange(
                new ColumnHeader[]
                    {
                        this.columnHeader5,
                        this.columnHeader11
                    });
            resources.ApplyResources(this.lvData, "lvData");
            this.lvData.FullRowSelect = true;
            this.lvData.GridLines = true;
            this.lvData.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            this.lvData.HideSelection = false;
            this.lvData.MultiSelect = false;
            this.lvData.Name = "lvData";
            this.lvData.UseCompatibleStateImageBehavior = false;
            this.lvData.View = View.Details;
            this.lvData.SelectedIndexChanged += new EventHandler(this.lvData_SelectedIndexChanged);
            this.lvData.DoubleClick += new EventHandler(this.editDataMenuItem_Click);
            // 
            // columnHeader5
            // 
            resources.ApplyResources(this.columnHeader5, "columnHeader5");
            // 
            // columnHeader11
            // 
            resources.ApplyResources(this.columnHeader11, "columnHeader11");
            // 
            // containersTab
            // 
            this.containersTab.Controls.Add(this.containersTablePanel);
            resources.ApplyResources(this.containersTab, "containersTab");
            this.containersTab.Name = "containersTab";
            this.containersTab.UseVisualStyleBackColor = true;
            // 
            // containersTablePanel
            // 
            resources.ApplyResources(this.containersTablePanel, "containersTablePanel");
            this.containersTablePanel.Controls.Add(this.menuContainers, 0, 0);
            this.containersTablePanel.Controls.Add(this.tvContainers, 0, 1);
            this.containersTablePanel.Name = "containersTablePanel";
            // 
            // menuContainers
            // 
            this.menuContainers.BackColor = Color.Transparent;
            resources.ApplyResources(this.menuContainers, "menuContainers");
            this.menuContainers.Items.AddRange(
                new ToolStripItem[]
                    {
                        this.containersLoginMenuItem,
                        this.containersLogoutMenuItem,
                        this.refreshContainersMenuItem,
                        this.addContainerMenuItem,
                        this.viewContainerMenuItem,
                        this.renameContainerMenuItem,
                        this.deleteContainerMenuItem,
                        this.extendContainerMenuItem
                    });
            this.menuContainers.LayoutStyle = ToolStripLayoutStyle.Flow;
            this.menuContainers.Name = "menuContainers";
            this.menuContainers.RenderMode = ToolStripRenderMode.System;
            // 
            // containersLoginMenuItem
            // 
            this.containersLoginMenuItem.BackgroundImage = ((Image)(Resources.yellow));
            resources.ApplyResources(this.containersLoginMenuItem, "containersLoginMenuItem");
            this.containersLoginMenuItem.Image = ((Image)(Resources.unlocked));
            this.containersLoginMenuItem.Name = "containersLoginMenuItem";
            this.containersLoginMenuItem.Click += new EventHandler(this.loginMenuItem_Click);
            // 
            // containersLogoutMenuItem
            // 
            this.containersLogoutMenuItem.BackColor = Color.Transparent;
            this.containersLogoutMenuItem.BackgroundImage = ((Image)(Resources.yellow));
            resources.ApplyResources(this.containersLogoutMenuItem, "containersLogoutMenuItem");
            this.containersLogoutMenuItem.Image = ((Image)(Resources.locked));
            this.containersLogoutMenuItem.Name = "containersLogoutMenuItem";
            this.containersLogoutMenuItem.Click += new EventHandler(this.logoutMenuItem_Click);
            // 
            // refreshContainersMenuItem
            // 
            this.refreshContainersMenuItem.Margin = new Padding(0, 2, 0, 0);
            this.refreshContainersMenuItem.Name = "refreshContainersMenuItem";
            resources.ApplyResources(this.refreshContainersMenuItem, "refreshContainersMenuItem");
            this.refreshContainersMenuItem.Click += new EventHandler(this.refreshContainersMenuItem_Click);
            // 
            // addContainerMenuItem
            // 
            this.addContainerMenuItem.Margin = new Padding(0, 2, 0, 0);
            this.addContainerMenuItem.Name = "addContainerMenuItem";
            resources.ApplyResources(this.addContainerMenuItem, "addContainerMenuItem");
            this.addContainerMenuItem.Click += new EventHandler(this.addContainerMenuItem_Click);
            // 
            // viewContainerMenuItem
            // 
            this.viewContainerMenuItem.Margin = new Padding(0, 2, 0, 0);
            this.viewContainerMenuItem.Name = "viewContainerMenuItem";
            resources.ApplyResources(this.viewContainerMenuItem, "viewContainerMenuItem");
            this.viewContainerMenuItem.Click += new EventHandler(this.viewContainerMenuItem_Click);
            // 
            // renameContainerMenuItem
            // 
            this.renameContainerMenuItem.Margin = new Padding(0, 2, 0, 0);
            this.renameContainerMenuItem.Name = "renameContainerMenuItem";
            resources.ApplyResources(this.renameContainerMenuItem, "renameContainerMenuItem");
            this.renameContainerMenuItem.Click += new EventHandler(this.renameContainerMenuItem_Click);
            // 
            // deleteContainerMenuItem
            // 
            this.deleteContainerMenuItem.Margin = new Padding(0, 2, 0, 0);
            this.deleteContainerMenuItem.Name = "deleteContainerMenuItem";
            resources.ApplyResources(this.deleteContainerMenuItem, "deleteContainerMenuItem");
            this.deleteContainerMenuItem.Click += new EventHandler(this.deleteContainerMenuItem_Click);
            // 
            // extendContainerMenuItem
            // 
            this.extendContainerMenuItem.BackgroundImage = ((Image)(Resources.green));
            this.extendContainerMenuItem.Margin = new Padding(0, 2, 0, 0);
            this.extendContainerMenuItem.Name = "extendContainerMenuItem";
            resources.ApplyResources(this.extendContainerMenuItem, "extendContainerMenuItem");
            this.extendContainerMenuItem.Click += new EventHandler(this.extendContainerMenuItem_Click);
            // 
            // tvContainers
            // 
            resources.ApplyResources(this.tvContainers, "tvContainers");
            this.tvContainers.HideSelection = false;
            this.tvContainers.ImageList = this.containersImageList;
            this.tvContainers.ItemHeight = 32;
            this.tvContainers.LabelEdit = true;
            this.tvContainers.Name = "tvContainers";
            this.tvContainers.BeforeLabelEdit += new NodeLabelEditEventHandler(this.tvContainers_BeforeLabelEdit);
            this.tvContainers.AfterLabelEdit += new NodeLabelEditEventHandler(this.tvContainers_AfterLabelEdit);
            this.tvContainers.AfterSelect += new TreeViewEventHandler(this.tvContainers_AfterSelect);
            this.tvContainers.NodeMouseClick += new TreeNodeMouseClickEventHandler(this.tvContainers_NodeMouseClick);
            this.tvContainers.DoubleClick += new EventHandler(this.viewContainerMenuItem_Click);
            // 
            // keysTab
            // 
            this.keysTab.Controls.Add(this.keysTablePanel);
            resources.ApplyResources(this.keysTab, "keysTab");
            this.keysTab.Name = "keysTab";
            this.keysTab.UseVisualStyleBackColor = true;
            // 
            // keysTablePanel
            // 
            resources.ApplyResources(this.keysTablePanel, "keysTablePanel");
            this.keysTablePanel.Controls.Add(this.menuKeys, 0, 0);
            this.keysTablePanel.Controls.Add(this.tvKeys, 0, 1);
            this.keysTablePanel.Name = "keysTablePanel";
            // 
            // menuKeys
            // 
            this.menuKeys.BackColor = Color.Transparent;
            resources.ApplyResources(this.menuKeys, "menuKeys");
            this.menuKeys.Items.AddRange(
                new ToolStripItem[]
                    {
                        this.keysLoginMenuItem,
                        this.keysLogoutMenuItem,
                        this.refreshKeysMenuItem,
                        this.storeKeyMenuItem,
                        this.generateKeyMenuItem,
                        this.generateKeyPairMenuItem,
                        this.viewKeyMenuItem,
                        this.deleteKeyMenuItem,
                        this.certificateRequestMenuItem
                    });
            this.menuKeys.LayoutStyle = ToolStripLayoutStyle.Flow;
            this.menuKeys.Name = "menuKeys";
            this.menuKeys.RenderMode = ToolStripRenderMode.System;
            // 
            // keysLoginMenuItem
            // 
            this.keysLoginMenuItem.BackgroundImage = ((Image)(Resources.yellow));
            resources.ApplyResources(this.keysLoginMenuItem, "keysLoginMenuItem");
            this.keysLoginMenuItem.Image = ((Image)(Resources.unlocked));
            this.keysLoginMenuItem.Name = "keysLoginMenuItem";
            this.keysLoginMenuItem.Click += new EventHandler(this.loginMenuItem_Click);
            // 
            // keysLogoutMenuItem
            // 
            this.keysLogoutMenuItem.BackColor = Color.Transparent;
            this.keysLogoutMenuItem.BackgroundImage = ((Image)(Resources.yellow));
            resources.ApplyResources(this.keysLogoutMenuItem, "keysLogoutMenuItem");
            this.keysLogoutMenuItem.Image = ((Image)(Resources.locked));
            this.keysLogoutMenuItem.Name = "keysLogoutMenuItem";
            this.keysLogoutMenuItem.Click += new EventHandler(this.logoutMenuItem_Click);
            // 
            // refreshKeysMenuItem
            // 
            this.refreshKeysMenuItem.Margin = new Padding(0, 2, 0, 0);
            this.refreshKeysMenuItem.Name = "refreshKeysMenuItem";
            resources.ApplyResources(this.refreshKeysMenuItem, "refreshKeysMenuItem");
            this.refreshKeysMenuItem.Click += new EventHandler(this.refreshKeysMenuItem_Click);
            // 
            // storeKeyMenuItem
            // 
            this.storeKeyMenuItem.Margin = new Padding(0, 2, 0, 0);
            this.storeKeyMenuItem.Name = "storeKeyMenuItem";
            resources.ApplyResources(this.storeKeyMenuItem, "storeKeyMenuItem");
            this.storeKeyMenuItem.Click += new EventHandler(this.addKeyMenuItem_Click);
            // 
            // generateKeyMenuItem
            // 
            this.generateKeyMenuItem.Margin = new Padding(0, 2, 0, 0);
            this.generateKeyMenuItem.Name = "generateKeyMenuItem";
            resources.ApplyResources(this.generateKeyMenuItem, "generateKeyMenuItem");
            this.generateKeyMenuItem.Click += new EventHandler(this.generateKeyMenuItem_Click);
            // 
            // generateKeyPairMenuItem
            // 
            this.generateKeyPairMenuItem.Margin = new Padding(0, 2, 0, 0);
            this.generateKeyPairMenuItem.Name = "generateKeyPairMenuItem";
            resources.ApplyResources(this.generateKeyPairMenuItem, "generateKeyPairMenuItem");
            this.generateKeyPairMenuItem.Click += new EventHandler(this.generateKeyPairMenuItem_Click);
            // 
            // viewKeyMenuItem
            // 
            this.viewKeyMenuItem.Margin = new Padding(0, 2, 0, 0);
            this.viewKeyMenuItem.Name = "viewKeyMenuItem";
            resources.ApplyResources(this.viewKeyMenuItem, "viewKeyMenuItem");
            this.viewKeyMenuItem.Click += new EventHandler(this.viewKeyMenuItem_Click);
            // 
            // deleteKeyMenuItem
            // 
            this.deleteKeyMenuItem.Margin = new Padding(0, 2, 0, 0);
            this.deleteKeyMenuItem.Name = "deleteKeyMenuItem";
            resources.ApplyResources(this.deleteKeyMenuItem, "deleteKeyMenuItem");
            this.deleteKeyMenuItem.Click += new EventHandler(this.deleteKeyMenuItem_Click);
            // 
            // certificateRequestMenuItem
            // 
            this.certificateRequestMenuItem.Margin = new Padding(0, 2, 0, 0);
            this.certificateRequestMenuItem.Name = "certificateRequestMenuItem";
            resources.ApplyResources(this.certificateRequestMenuItem, "certificateRequestMenuItem");
            this.certificateRequestMenuItem.Click += new EventHandler(this.certificateRequestMenuItem_Click);
            // 
            // tvKeys
            // 
            resources.ApplyResources(this.tvKeys, "tvKeys");
            this.tvKeys.HideSelection = false;
            this.tvKeys.ImageList = this.containersImageList;
            this.tvKeys.ItemHeight = 32;
            this.tvKeys.Name = "tvKeys";
            this.tvKeys.AfterSelect += new TreeViewEventHandler(this.tvKeys_AfterSelect);
            this.tvKeys.DoubleClick += new EventHandler(this.viewKeyMenuItem_Click);
            // 
            // certificatesTab
            // 
            this.certificatesTab.Controls.Add(this.certificatesTablePanel);
            resources.ApplyResources(this.certificatesTab, "certificatesTab");
            this.certificatesTab.Name = "certificatesTab";
            this.certificatesTab.UseVisualStyleBackColor = true;
            // 
            // certificatesTablePanel
            // 
            resources.ApplyResources(this.certificatesTablePanel, "certificatesTablePanel");
            this.certificatesTablePanel.Controls.Add(this.menuCertificates, 0, 0);
            this.certificatesTablePanel.Controls.Add(this.tvCertificates, 0, 1);
            this.certificatesTablePanel.Name = "certificatesTablePanel";
            // 
            // menuCertificates
            // 
            this.menuCertificates.BackColor = Color.Transparent;
            resources.ApplyResources(this.menuCertificates, "menuCertificates");
            this.menuCertificates.Items.AddRange(
                new ToolStripItem[]
                    {
                        this.certificatesLoginMenuItem,
                        this.certificatesLogoutMenuItem,
                        this.refreshCertificatesMenuItem,
                        this.addCertificateMenuItem,
                        this.viewCertificateMenuItem,
                        this.deleteCertificateMenuItem
                    });
            this.menuCertificates.LayoutStyle = ToolStripLayoutStyle.Flow;
            this.menuCertificates.Name = "menuCertificates";
            this.menuCertificates.RenderMode = ToolStripRenderMode.System;
            // 
            // certificatesLoginMenuItem
            // 
            this.certificatesLoginMenuItem.BackgroundImage = ((Image)(Resources.yellow));
            resources.ApplyResources(this.certificatesLoginMenuItem, "certificatesLoginMenuItem");
            this.certificatesLoginMenuItem.Image = ((Image)(Resources.unlocked));
            this.certificatesLoginMenuItem.Name = "certificatesLoginMenuItem";
            this.certificatesLoginMenuItem.Click += new EventHandler(this.loginMenuItem_Click);
            // 
            // certificatesLogoutMenuItem
            // 
            this.certificatesLogoutMenuItem.BackColor = Color.Transparent;
            this.certificatesLogoutMenuItem.BackgroundImage = ((Image)(Resources.yellow));
            resources.ApplyResources(this.certificatesLogoutMenuItem, "certificatesLogoutMenuItem");
            this.certificatesLogoutMenuItem.Image = ((Image)(Resources.locked));
            this.certificatesLogoutMenuItem.Name = "certificatesLogoutMenuItem";
            this.certificatesLogoutMenuItem.Click += new EventHandler(this.logoutMenuItem_Click);
            // 
            // refreshCertificatesMenuItem
            // 
            this.refreshCertificatesMenuItem.Margin = new Padding(0, 2, 0, 0);
            this.refreshCertificatesMenuItem.Name = "refreshCertificatesMenuItem";
            resources.ApplyResources(this.refreshCertificatesMenuItem, "refreshCertificatesMenuItem");
            this.refreshCertificatesMenuItem.Click += new EventHandler(this.refreshCertificatesMenuItem_Click);
            // 
            // addCertificateMenuItem
            // 
            this.addCertificateMenuItem.Margin = new Padding(0, 2, 0, 0);
            this.addCertificateMenuItem.Name = "addCertificateMenuItem";
            resources.ApplyResources(this.addCertificateMenuItem, "addCertificateMenuItem");
            this.addCertificateMenuItem.Click += new EventHandler(this.addCertificateMenuItem_Click);
            // 
            // viewCertificateMenuItem
            // 
            this.viewCertificateMenuItem.Margin = new Padding(0, 2, 0, 0);
            this.viewCertificateMenuItem.Name = "viewCertificateMenuItem";
            resources.ApplyResources(this.viewCertificateMenuItem, "viewCertificateMenuItem");
            this.viewCertificateMenuItem.Click += new EventHandler(this.viewCertificateMenuItem_Click);
            // 
            // deleteCertificateMenuItem
            // 
            this.deleteCertificateMenuItem.Margin = new Padding(0, 2, 0, 0);
            this.deleteCertificateMenuItem.Name = "deleteCertificateMenuItem";
            resources.ApplyResources(this.deleteCertificateMenuItem, "deleteCertificateMenuItem");
            this.deleteCertificateMenuItem.Click += new EventHandler(this.deleteCertificateMenuItem_Click);
            // 
            // tvCertificates
            // 
            resources.ApplyResources(this.tvCertificates, "tvCertificates");
            this.tvCertificates.HideSelection = false;
            this.tvCertificates.ImageList = this.containersImageList;
            this.tvCertificates.ItemHeight = 32;
            this.tvCertificates.Name = "tvCertificates";
            this.tvCertificates.ShowRootLines = false;
            this.tvCertificates.AfterSelect += new TreeViewEventHandler(this.tvCertificates_AfterSelect);
            this.tvCertificates.DoubleClick += new EventHandler(this.viewCertificateMenuItem_Click);
            // 
            // toolsTab
            // 
            this.toolsTab.Controls.Add(this.toolsTabControl);
            resources.ApplyResources(this.toolsTab, "toolsTab");
            this.toolsTab.Name = "toolsTab";
            this.toolsTab.UseVisualStyleBackColor = true;
            // 
            // toolsTabControl
            // 
            resources.ApplyResources(this.toolsTabControl, "toolsTabControl");
            this.toolsTabControl.Name = "toolsTabControl";
            this.toolsTabControl.TokenManager = null;
            // 
            // historyTab
            // 
            this.historyTab.Controls.Add(this.tableLayoutPanelHistory);
            resources.ApplyResources(this.historyTab, "historyTab");
            this.historyTab.Name = "historyTab";
            this.historyTab.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanelHistory
            // 
            resources.ApplyResources(this.tableLayoutPanelHistory, "tableLayoutPanelHistory");
            this.tableLayoutPanelHistory.Controls.Add(this.lvHistory, 0, 1);
            this.tableLayoutPanelHistory.Controls.Add(this.menuHistory, 0, 0);
            this.tableLayoutPanelHistory.Name = "tableLayoutPanelHistory";
            // 
            // lvHistory
            // 
            this.lvHistory.Columns.AddRange(
                new ColumnHeader[]
                    {
                        this.chTime,
                        this.chEvent,
                        this.chSource
                    });
            resources.ApplyResources(this.lvHistory, "lvHistory");
            this.lvHistory.FullRowSelect = true;
            this.lvHistory.GridLines = true;
            this.lvHistory.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            this.lvHistory.HideSelection = false;
            this.lvHistory.Name = "lvHistory";
            this.lvHistory.UseCompatibleStateImageBehavior = false;
            this.lvHistory.View = View.Details;
            // 
            // chTime
            // 
            resources.ApplyResources(this.chTime, "chTime");
            // 
            // chEvent
            // 
            resources.ApplyResources(this.chEvent, "chEvent");
            // 
            // chSource
            // 
            resources.ApplyResources(this.chSource, "chSource");
            // 
            // menuHistory
            // 
            this.menuHistory.BackColor = Color.Transparent;
            resources.ApplyResources(this.menuHistory, "menuHistory");
            this.menuHistory.Items.AddRange(new ToolStripItem[] {
            this.miHistoryLogin,
            this.miHistoryLogout,
            this.miHistoryUpdate});
            this.menuHistory.LayoutStyle = ToolStripLayoutStyle.Flow;
            this.menuHistory.Name = "menuHistory";
            this.menuHistory.RenderMode = ToolStripRenderMode.System;
            // 
            // miHistoryLogin
            // 
            this.miHistoryLogin.BackgroundImage = ((Image)(Resources.yellow));
            resources.ApplyResources(this.miHistoryLogin, "miHistoryLogin");
            this.miHistoryLogin.Image = ((Image)(Resources.unlocked));
            this.miHistoryLogin.Name = "miHistoryLogin";
            this.miHistoryLogin.Click += new EventHandler(this.loginMenuItem_Click);
            // 
            // miHistoryLogout
            // 
            this.miHistoryLogout.BackColor = Color.Transparent;
            this.miHistoryLogout.BackgroundImage = ((Image)(Resources.yellow));
            resources.ApplyResources(this.miHistoryLogout, "miHistoryLogout");
            this.miHistoryLogout.Image = ((Image)(Resources.locked));
            this.miHistoryLogout.Name = "miHistoryLogout";
            this.miHistoryLogout.Click += new EventHandler(this.logoutMenuItem_Click);
            // 
            // miHistoryUpdate
            // 
            resources.ApplyResources(this.miHistoryUpdate, "miHistoryUpdate");
            this.miHistoryUpdate.Margin = new Padding(0, 2, 0, 0);
            this.miHistoryUpdate.Name = "miHistoryUpdate";
            this.miHistoryUpdate.Click += new EventHandler(this.miHistoryUpdate_Click);
            // 
            // slotsPanel
            // 
            this.slotsPanel.BackColor = Color.White;
            this.slotsPanel.Controls.Add(this.lvSlots);
            resources.ApplyResources(this.slotsPanel, "slotsPanel");
            this.slotsPanel.Name = "slotsPanel";
            // 
            // lvSlots
            // 
            this.lvSlots.BackColor = Color.White;
            this.lvSlots.BackgroundImage = ((Image)(Resources.white_square));
            this.lvSlots.BackgroundImageTiled = true;
            this.lvSlots.BorderStyle = BorderStyle.None;
            resources.ApplyResources(this.lvSlots, "lvSlots");
            this.lvSlots.HideSelection = false;
            this.lvSlots.LargeImageList = this.imageListSlots;
            this.lvSlots.MultiSelect = false;
            this.lvSlots.Name = "lvSlots";
            this.lvSlots.OwnerDraw = true;
            this.lvSlots.ShowItemToolTips = true;
            this.lvSlots.UseCompatibleStateImageBehavior = false;
            this.lvSlots.DrawItem += new DrawListViewItemEventHandler(this.lvSlots_DrawItem);
            this.lvSlots.SelectedIndexChanged += new EventHandler(this.lvSlots_SelectedIndexChanged);
            this.lvSlots.ClientSizeChanged += new EventHandler(this.Invalidate_lvSlots);
            this.lvSlots.SizeChanged += new EventHandler(this.lvSlots_SizeChanged);
            this.lvSlots.Enter += new EventHandler(this.Invalidate_lvSlots);
            this.lvSlots.KeyUp += new KeyEventHandler(this.lvSlots_KeyUp);
            this.lvSlots.Leave += new EventHandler(this.Invalidate_lvSlots);
            this.lvSlots.MouseMove += new MouseEventHandler(this.lvSlots_MouseMove);
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = Color.White;
            this.Controls.Add(this.mainPanel);
            this.Name = "MainForm";
            this.FormClosing += new FormClosingEventHandler(this.MainForm_FormClosing);
            this.FormClosed += new FormClosedEventHandler(this.MainForm_FormClosed);
            this.Load += new EventHandler(this.MainForm_Load);
            this.trayContextMenu.ResumeLayout(false);
            this.copyParameterContextMenu.ResumeLayout(false);
            ((ISupportInitialize)(this.pictureBox1)).EndInit();
            this.headerPanel.ResumeLayout(false);
            this.headerPanel.PerformLayout();
            ((ISupportInitialize)(this.ibtnSettings)).EndInit();
            this.mainPanel.ResumeLayout(false);
            this.contentPanel.ResumeLayout(false);
            this.mainTabControl.ResumeLayout(false);
            this.tokenTab.ResumeLayout(false);
            this.tokenTablePanel.ResumeLayout(false);
            this.menuTokenPanel.ResumeLayout(false);
            this.menuTokenPanel.PerformLayout();
            this.menuToken.ResumeLayout(false);
            this.menuToken.PerformLayout();
            this.slotTokenPanel.ResumeLayout(false);
            ((ISupportInitialize)(this.pbNoToken)).EndInit();
            this.dataTab.ResumeLayout(false);
            this.dataTablePanel.ResumeLayout(false);
            this.dataTablePanel.PerformLayout();
            this.menuData.ResumeLayout(false);
            this.menuData.PerformLayout();
            this.containersTab.ResumeLayout(false);
            this.containersTablePanel.ResumeLayout(false);
            this.containersTablePanel.PerformLayout();
            this.menuContainers.ResumeLayout(false);
            this.menuContainers.PerformLayout();
            this.keysTab.ResumeLayout(false);
            this.keysTablePanel.ResumeLayout(false);
            this.keysTablePanel.PerformLayout();
            this.menuKeys.ResumeLayout(false);
            this.menuKeys.PerformLayout();
            this.certificatesTab.ResumeLayout(false);
            this.certificatesTablePanel.ResumeLayout(false);
            this.certificatesTablePanel.PerformLayout();
            this.menuCertificates.ResumeLayout(false);
            this.menuCertificates.PerformLayout();
            this.toolsTab.ResumeLayout(false);
            this.historyTab.ResumeLayout(false);
            this.tableLayoutPanelHistory.ResumeLayout(false);
            this.tableLayoutPanelHistory.PerformLayout();
            this.menuHistory.ResumeLayout(false);
            this.menuHistory.PerformLayout();
            this.slotsPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
