using System.Windows.Forms;
using VideoEntryPhoneConfigurator.Properties;
namespace VideoEntryPhoneConfigurator
{
    public partial class MainForm
    {
        #region Codice generato da Progettazione Windows Form

        /// <summary>
        /// Metodo necessario per il supporto della finestra di progettazione, non modificare
        /// il contenuto del metodo con l'editor di codice.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.compoundTreeView = new System.Windows.Forms.TreeView();
            this.buildingsTreeViewContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.buildingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.frontDoorToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.camerasMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.relaysMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.guardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem7 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem8 = new System.Windows.Forms.ToolStripMenuItem();
            this.treeViewImageList = new System.Windows.Forms.ImageList(this.components);
            this.fduButtonContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.removeFduButtonMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newProjectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openProjectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.notesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.saveProjectMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveAsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.printToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.printPreviewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.closeProjectMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.configurationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.scanNetworkToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator13 = new System.Windows.Forms.ToolStripSeparator();
            this.connectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.disconnectMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.connectAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.disconnectAllMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator15 = new System.Windows.Forms.ToolStripSeparator();
            this.setDateTimeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.setAllDateTimeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator14 = new System.Windows.Forms.ToolStripSeparator();
            this.resetConfigurationMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.downloadMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.resetAllConfigurationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.downloadAllUnitsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.uploadAllUnitsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            this.updateFirmwareToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.updateAllFirmawareToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.settinToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.languageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.englishToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.italianToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.germanToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.frenchToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.portugueseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.spanishToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.optionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.aboatToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.newProjectButton = new System.Windows.Forms.ToolStripButton();
            this.openButton = new System.Windows.Forms.ToolStripButton();
            this.saveButton = new System.Windows.Forms.ToolStripButton();
            this.printButton = new System.Windows.Forms.ToolStripButton();
            this.printPreviewButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.searchBoardsChoiceComboBox = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.progressBar = new System.Windows.Forms.ToolStripProgressBar();
            this.progressLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.progressStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripSplitButton1 = new System.Windows.Forms.ToolStripSplitButton();
            this.apartmentEditContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.addToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.floorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.frontDoorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addBuildingRelaysMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addBuildingCamerasMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.apartmentToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.compoundItemRenameMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.removeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.apartmentItemContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.apartmnetRemoveMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.apartmentRenameMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator12 = new System.Windows.Forms.ToolStripSeparator();
            this.apartmentDownloadConfigurationMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openProjectFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.saveProjectFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.unitContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.removeUnitMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.connectMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.disconnectUnitMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.setUnitCurrentDateContextMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator16 = new System.Windows.Forms.ToolStripSeparator();
            this.resetUnitConfigurationMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.downloadUnitConfigMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.downloadFirmwareMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.auFdusListView = new System.Windows.Forms.ListView();
            this.FDUNo = new System.Windows.Forms.ColumnHeader();
            this.FDUText = new System.Windows.Forms.ColumnHeader();
            this.FDUType = new System.Windows.Forms.ColumnHeader();
            this.cameraNo = new System.Windows.Forms.ColumnHeader();
            this.cameraText = new System.Windows.Forms.ColumnHeader();
            this.CameraUnit = new System.Windows.Forms.ColumnHeader();
            this.auIntercomListView = new System.Windows.Forms.ListView();
            this.AUNo = new System.Windows.Forms.ColumnHeader();
            this.IntercomText = new System.Windows.Forms.ColumnHeader();
            this.ApartmentUnit = new System.Windows.Forms.ColumnHeader();
            this.auOutercomsListView = new System.Windows.Forms.ListView();
            this.ApNo = new System.Windows.Forms.ColumnHeader();
            this.ApText = new System.Windows.Forms.ColumnHeader();
            this.ApartmentColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.configTabs = new System.Windows.Forms.TabControl();
            this.unitsTabPage = new System.Windows.Forms.TabPage();
            this.unitsTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.label3 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.relayUnitslistView = new System.Windows.Forms.ListView();
            this.columnHeader26 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader10 = new System.Windows.Forms.ColumnHeader();
            this.camsListView = new System.Windows.Forms.ListView();
            this.columnHeader25 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.fdusListView = new System.Windows.Forms.ListView();
            this.columnHeader24 = new System.Windows.Forms.ColumnHeader();
            this.Code = new System.Windows.Forms.ColumnHeader();
            this.Type = new System.Windows.Forms.ColumnHeader();
            this.label6 = new System.Windows.Forms.Label();
            this.ausListview = new System.Windows.Forms.ListView();
            this.columnHeader23 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.AvailableRelaysCaption = new System.Windows.Forms.Label();
            this.fduButtonsTabPage = new System.Windows.Forms.TabPage();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.fduButtonsListView = new System.Windows.Forms.ListView();
            this.columnHeader8 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader14 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader9 = new System.Windows.Forms.ColumnHeader();
            this.FduProperties = new System.Windows.Forms.GroupBox();
            this.fduIPAdrsControl = new IPAddressControlLib.IPAddressControl();
            this.fduIPAdrsCaption = new System.Windows.Forms.Label();
            this.fduSetIPButton = new System.Windows.Forms.Button();
            this.fduUnitsLabel = new System.Windows.Forms.Label();
            this.fduUnitsCaption = new System.Windows.Forms.Label();
            this.fduFWVersionLabel = new System.Windows.Forms.Label();
            this.fduFWVersionCaption = new System.Windows.Forms.Label();
            this.fduTypeLabel = new System.Windows.Forms.Label();
            this.fduTypeCaption = new System.Windows.Forms.Label();
            this.fduMacLabel = new System.Windows.Forms.Label();
            this.fduMacCaption = new System.Windows.Forms.Label();
            this.apartmentTabPage = new System.Windows.Forms.TabPage();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.aparmentsAUlabel = new System.Windows.Forms.Label();
            this.insideIntercomListview = new System.Windows.Forms.ListView();
            this.columnHeader11 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader18 = new System.Windows.Forms.ColumnHeader();
            this.label7 = new System.Windows.Forms.Label();
            this.apartmentFdusListView = new System.Windows.Forms.ListView();
            this.columnHeader15 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader16 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader17 = new System.Windows.Forms.ColumnHeader();
            this.apartmentRelaysListView = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.ApartmentRelaysContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.RemoveItemFromApMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.apartmentCamerasListView = new System.Windows.Forms.ListView();
            this.columnHeader12 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader13 = new System.Windows.Forms.ColumnHeader();
            this.ApartmentCameraContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.removeApartmentCamMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ApartmentPropertiesGroupBox = new System.Windows.Forms.GroupBox();
            this.residentLastNameLabel = new System.Windows.Forms.Label();
            this.residentLastNameTextBox = new System.Windows.Forms.TextBox();
            this.residentFirstNameTextBox = new System.Windows.Forms.TextBox();
            this.residentNameLabel = new System.Windows.Forms.Label();
            this.floorLabel = new System.Windows.Forms.Label();
            this.apartmentLabel = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.buildingLabel = new System.Windows.Forms.Label();
            this.label50 = new System.Windows.Forms.Label();
            this.apartmentCamsLabel = new System.Windows.Forms.Label();
            this.apartmentRelaysLabel = new System.Windows.Forms.Label();
            this.auTabPage = new System.Windows.Forms.TabPage();
            this.tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.auIpAddressControl = new IPAddressControlLib.IPAddressControl();
            this.label11 = new System.Windows.Forms.Label();
            this.auFWVersionLabel = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.auSubnetMaskLabel = new System.Windows.Forms.Label();
            this.auTypeLabel = new System.Windows.Forms.Label();
            this.auMacLabel = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.MCPropertiesGroupBox = new System.Windows.Forms.GroupBox();
            this.label5 = new System.Windows.Forms.Label();
            this.buttonSetGatewayIP = new System.Windows.Forms.Button();
            this.internetGatewayIPControl = new IPAddressControlLib.IPAddressControl();
            this.camTabPage = new System.Windows.Forms.TabPage();
            this.cuProperties = new System.Windows.Forms.GroupBox();
            this.cuIPAddressControl = new IPAddressControlLib.IPAddressControl();
            this.label4 = new System.Windows.Forms.Label();
            this.setCuIPAddress = new System.Windows.Forms.Button();
            this.cuFwVersionLabel = new System.Windows.Forms.Label();
            this.cuFWVersion = new System.Windows.Forms.Label();
            this.cuMacAddress = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.projectWebBrowser = new System.Windows.Forms.WebBrowser();
            this.buildingsTreeViewContextMenu.SuspendLayout();
            this.fduButtonContextMenu.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.apartmentEditContextMenu.SuspendLayout();
            this.apartmentItemContextMenu.SuspendLayout();
            this.unitContextMenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.configTabs.SuspendLayout();
            this.unitsTabPage.SuspendLayout();
            this.unitsTableLayoutPanel.SuspendLayout();
            this.fduButtonsTabPage.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.FduProperties.SuspendLayout();
            this.apartmentTabPage.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.ApartmentRelaysContextMenuStrip.SuspendLayout();
            this.ApartmentCameraContextMenuStrip.SuspendLayout();
            this.ApartmentPropertiesGroupBox.SuspendLayout();
            this.auTabPage.SuspendLayout();
            this.tableLayoutPanel4.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.MCPropertiesGroupBox.SuspendLayout();
            this.camTabPage.SuspendLayout();
            this.cuProperties.SuspendLayout();
            this.SuspendLayout();
            // 
            // compoundTreeView
            // 
            this.compoundTreeView.AllowDrop = true;
            this.compoundTreeView.ContextMenuStrip = this.buildingsTreeViewContextMenu;
            resources.ApplyResources(this.compoundTreeView, "compoundTreeView");
            this.compoundTreeView.ImageList = this.treeViewImageList;
            this.compoundTreeView.LabelEdit = true;
            this.compoundTreeView.Name = "compoundTreeView";
            this.tableLayoutPanel1.SetRowSpan(this.compoundTreeView, 2);
            this.compoundTreeView.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.compoundTreeView_NodeMouseDoubleClick);
            this.compoundTreeView.AfterCollapse += new System.Windows.Forms.TreeViewEventHandler(this.compoundTreeView_AfterExpandOrCollapse);
            this.compoundTreeView.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.apartmentsTreeView_AfterLabelEdit);
            this.compoundTreeView.DragDrop += new System.Windows.Forms.DragEventHandler(this.apartmentsTreeView_DragDrop);
            this.compoundTreeView.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.apartmentsTreeView_NodeMouseClick);
            this.compoundTreeView.BeforeLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.apartmentsTreeView_BeforeLabelEdit);
            this.compoundTreeView.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.compoundTreeView_AfterExpandOrCollapse);
            this.compoundTreeView.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.apartmentsTreeView_ItemDrag);
            this.compoundTreeView.DragOver += new System.Windows.Forms.DragEventHandler(this.apartmentsTreeView_DragOver);
            // 
            // buildingsTreeViewContextMenu
            // 
            this.buildingsTreeViewContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem1,
            this.toolStripMenuItem7});
            this.buildingsTreeViewContextMenu.Name = "contextMenuStrip1";
            resources.ApplyResources(this.buildingsTreeViewContextMenu, "buildingsTreeViewContextMenu");
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.buildingToolStripMenuItem,
            this.frontDoorToolStripMenuItem2,
            this.camerasMenuItem,
            this.relaysMenuItem,
            this.guardToolStripMenuItem});
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            this.toolStripMenuItem1.DropDownOpened += new System.EventHandler(this.toolStripMenuItem1_DropDownOpened);
            // 
            // buildingToolStripMenuItem
            // 
            this.buildingToolStripMenuItem.Name = "buildingToolStripMenuItem";
            resources.ApplyResources(this.buildingToolStripMenuItem, "buildingToolStripMenuItem");
            this.buildingToolStripMenuItem.Click += new System.EventHandler(this.buildingToolStripMenuItem_Click);
            // 
            // frontDoorToolStripMenuItem2
            // 
            this.frontDoorToolStripMenuItem2.Name = "frontDoorToolStripMenuItem2";
            resources.ApplyResources(this.frontDoorToolStripMenuItem2, "frontDoorToolStripMenuItem2");
            this.frontDoorToolStripMenuItem2.Click += new System.EventHandler(this.addMainFrontDoor_Click);
            // 
            // camerasMenuItem
            // 
            this.camerasMenuItem.Name = "camerasMenuItem";
            resources.ApplyResources(this.camerasMenuItem, "camerasMenuItem");
            this.camerasMenuItem.Click += new System.EventHandler(this.addCamerasMenuItem_Click);
            // 
            // relaysMenuItem
            // 
            this.relaysMenuItem.Name = "relaysMenuItem";
            resources.ApplyResources(this.relaysMenuItem, "relaysMenuItem");
            this.relaysMenuItem.Click += new System.EventHandler(this.addRelaysMenuItem_Click);
            // 
            // guardToolStripMenuItem
            // 
            this.guardToolStripMenuItem.Name = "guardToolStripMenuItem";
            resources.ApplyResources(this.guardToolStripMenuItem, "guardToolStripMenuItem");
            this.guardToolStripMenuItem.Click += new System.EventHandler(this.addGuardMenuItem_Click);
            // 
            // toolStripMenuItem7
            // 
            this.toolStripMenuItem7.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem8});
            this.toolStripMenuItem7.Name = "toolStripMenuItem7";
            resources.ApplyResources(this.toolStripMenuItem7, "toolStripMenuItem7");
            // 
            // toolStripMenuItem8
            // 
            this.toolStripMenuItem8.Name = "toolStripMenuItem8";
            resources.ApplyResources(this.toolStripMenuItem8, "toolStripMenuItem8");
            this.toolStripMenuItem8.Click += new System.EventHandler(this.confirmToolStripMenuItem_Click);
            // 
            // treeViewImageList
            // 
            this.treeViewImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("treeViewImageList.ImageStream")));
            this.treeViewImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.treeViewImageList.Images.SetKeyName(0, "Network16x16.PNG");
            this.treeViewImageList.Images.SetKeyName(1, "lan disconnect16x16.ico");
            this.treeViewImageList.Images.SetKeyName(2, "Folder.ico");
            this.treeViewImageList.Images.SetKeyName(3, "folderopen.ico");
            // 
            // fduButtonContextMenu
            // 
            this.fduButtonContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.removeFduButtonMenuItem});
            this.fduButtonContextMenu.Name = "contextMenuStrip1";
            resources.ApplyResources(this.fduButtonContextMenu, "fduButtonContextMenu");
            this.fduButtonContextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.fduButtonContextMenu_Opening);
            // 
            // removeFduButtonMenuItem
            // 
            this.removeFduButtonMenuItem.Name = "removeFduButtonMenuItem";
            resources.ApplyResources(this.removeFduButtonMenuItem, "removeFduButtonMenuItem");
            this.removeFduButtonMenuItem.Click += new System.EventHandler(this.removeFduButtonMenuItem_Click);
            // 
            // menuStrip1
            // 
            this.menuStrip1.BackColor = System.Drawing.SystemColors.Control;
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.configurationToolStripMenuItem,
            this.settinToolStripMenuItem,
            this.helpToolStripMenuItem});
            resources.ApplyResources(this.menuStrip1, "menuStrip1");
            this.menuStrip1.Name = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newProjectToolStripMenuItem,
            this.openProjectToolStripMenuItem,
            this.notesToolStripMenuItem,
            this.toolStripSeparator1,
            this.saveProjectMenuItem,
            this.saveAsMenuItem,
            this.toolStripSeparator2,
            this.printToolStripMenuItem,
            this.printPreviewToolStripMenuItem,
            this.toolStripSeparator3,
            this.closeProjectMenuItem,
            this.exitMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            resources.ApplyResources(this.fileToolStripMenuItem, "fileToolStripMenuItem");
            // 
            // newProjectToolStripMenuItem
            // 
            this.newProjectToolStripMenuItem.Name = "newProjectToolStripMenuItem";
            resources.ApplyResources(this.newProjectToolStripMenuItem, "newProjectToolStripMenuItem");
            this.newProjectToolStripMenuItem.Click += new System.EventHandler(this.newProjectToolStripMenuItem_Click);
            // 
            // openProjectToolStripMenuItem
            // 
            this.openProjectToolStripMenuItem.Name = "openProjectToolStripMenuItem";
            resources.ApplyResources(this.openProjectToolStripMenuItem, "openProjectToolStripMenuItem");
            this.openProjectToolStripMenuItem.Click += new System.EventHandler(this.openProjectToolStripMenuItem_Click);
            // 
            // notesToolStripMenuItem
            // 
            resources.ApplyResources(this.notesToolStripMenuItem, "notesToolStripMenuItem");
            this.notesToolStripMenuItem.Name = "notesToolStripMenuItem";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // saveProjectMenuItem
            // 
            resources.ApplyResources(this.saveProjectMenuItem, "saveProjectMenuItem");
            this.saveProjectMenuItem.Name = "saveProjectMenuItem";
            this.saveProjectMenuItem.Click += new System.EventHandler(this.save_Click);
            // 
            // saveAsMenuItem
            // 
            resources.ApplyResources(this.saveAsMenuItem, "saveAsMenuItem");
            this.saveAsMenuItem.Name = "saveAsMenuItem";
            this.saveAsMenuItem.Click += new System.EventHandler(this.saveAsToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // printToolStripMenuItem
            // 
            resources.ApplyResources(this.printToolStripMenuItem, "printToolStripMenuItem");
            this.printToolStripMenuItem.Name = "printToolStripMenuItem";
            this.printToolStripMenuItem.Click += new System.EventHandler(this.printToolStripMenuItem_Click);
            // 
            // printPreviewToolStripMenuItem
            // 
            resources.ApplyResources(this.printPreviewToolStripMenuItem, "printPreviewToolStripMenuItem");
            this.printPreviewToolStripMenuItem.Name = "printPreviewToolStripMenuItem";
            this.printPreviewToolStripMenuItem.Click += new System.EventHandler(this.printPreviewButton_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // closeProjectMenuItem
            // 
            this.closeProjectMenuItem.Name = "closeProjectMenuItem";
            resources.ApplyResources(this.closeProjectMenuItem, "closeProjectMenuItem");
            this.closeProjectMenuItem.Click += new System.EventHandler(this.closeToolStripMenuItem_Click);
            // 
            // exitMenuItem
            // 
            this.exitMenuItem.Name = "exitMenuItem";
            resources.ApplyResources(this.exitMenuItem, "exitMenuItem");
            this.exitMenuItem.Click += new System.EventHandler(this.exitMenuItem_Click);
            // 
            // configurationToolStripMenuItem
            // 
            this.configurationToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.scanNetworkToolStripMenuItem,
            this.toolStripSeparator13,
            this.connectToolStripMenuItem,
            this.disconnectMenuItem,
            this.toolStripSeparator9,
            this.connectAllToolStripMenuItem,
            this.disconnectAllMenuItem,
            this.toolStripSeparator15,
            this.setDateTimeMenuItem,
            this.setAllDateTimeMenuItem,
            this.toolStripSeparator14,
            this.resetConfigurationMenuItem,
            this.downloadMenuItem,
            this.toolStripSeparator5,
            this.resetAllConfigurationToolStripMenuItem,
            this.downloadAllUnitsMenuItem,
            this.uploadAllUnitsMenuItem,
            this.toolStripSeparator10,
            this.updateFirmwareToolStripMenuItem,
            this.updateAllFirmawareToolStripMenuItem});
            this.configurationToolStripMenuItem.Name = "configurationToolStripMenuItem";
            resources.ApplyResources(this.configurationToolStripMenuItem, "configurationToolStripMenuItem");
            this.configurationToolStripMenuItem.DropDownOpened += new System.EventHandler(this.configurationToolStripMenuItem_DropDownOpened);
            // 
            // scanNetworkToolStripMenuItem
            // 
            this.scanNetworkToolStripMenuItem.Name = "scanNetworkToolStripMenuItem";
            resources.ApplyResources(this.scanNetworkToolStripMenuItem, "scanNetworkToolStripMenuItem");
            this.scanNetworkToolStripMenuItem.Click += new System.EventHandler(this.scanNetworkToolStripMenuItem_Click);
            // 
            // toolStripSeparator13
            // 
            this.toolStripSeparator13.Name = "toolStripSeparator13";
            resources.ApplyResources(this.toolStripSeparator13, "toolStripSeparator13");
            // 
            // connectToolStripMenuItem
            // 
            resources.ApplyResources(this.connectToolStripMenuItem, "connectToolStripMenuItem");
            this.connectToolStripMenuItem.Name = "connectToolStripMenuItem";
            // 
            // disconnectMenuItem
            // 
            resources.ApplyResources(this.disconnectMenuItem, "disconnectMenuItem");
            this.disconnectMenuItem.Name = "disconnectMenuItem";
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            resources.ApplyResources(this.toolStripSeparator9, "toolStripSeparator9");
            // 
            // connectAllToolStripMenuItem
            // 
            resources.ApplyResources(this.connectAllToolStripMenuItem, "connectAllToolStripMenuItem");
            this.connectAllToolStripMenuItem.Name = "connectAllToolStripMenuItem";
            this.connectAllToolStripMenuItem.Click += new System.EventHandler(this.connectAllToolStripMenuItem_Click);
            // 
            // disconnectAllMenuItem
            // 
            resources.ApplyResources(this.disconnectAllMenuItem, "disconnectAllMenuItem");
            this.disconnectAllMenuItem.Name = "disconnectAllMenuItem";
            this.disconnectAllMenuItem.Click += new System.EventHandler(this.disconnectToolStripMenuItem_Click);
            // 
            // toolStripSeparator15
            // 
            this.toolStripSeparator15.Name = "toolStripSeparator15";
            resources.ApplyResources(this.toolStripSeparator15, "toolStripSeparator15");
            // 
            // setDateTimeMenuItem
            // 
            resources.ApplyResources(this.setDateTimeMenuItem, "setDateTimeMenuItem");
            this.setDateTimeMenuItem.Name = "setDateTimeMenuItem";
            this.setDateTimeMenuItem.Click += new System.EventHandler(this.setDateTimeMenuItem_Click);
            // 
            // setAllDateTimeMenuItem
            // 
            resources.ApplyResources(this.setAllDateTimeMenuItem, "setAllDateTimeMenuItem");
            this.setAllDateTimeMenuItem.Name = "setAllDateTimeMenuItem";
            this.setAllDateTimeMenuItem.Click += new System.EventHandler(this.setAllDateTimeMenuItem_Click);
            // 
            // toolStripSeparator14
            // 
            this.toolStripSeparator14.Name = "toolStripSeparator14";
            resources.ApplyResources(this.toolStripSeparator14, "toolStripSeparator14");
            // 
            // resetConfigurationMenuItem
            // 
            resources.ApplyResources(this.resetConfigurationMenuItem, "resetConfigurationMenuItem");
            this.resetConfigurationMenuItem.Name = "resetConfigurationMenuItem";
            this.resetConfigurationMenuItem.Click += new System.EventHandler(this.resetConfigurationMenuItem_Click);
            // 
            // downloadMenuItem
            // 
            resources.ApplyResources(this.downloadMenuItem, "downloadMenuItem");
            this.downloadMenuItem.Name = "downloadMenuItem";
            this.downloadMenuItem.Click += new System.EventHandler(this.downloadUnitConfigMenuItem_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
            // 
            // resetAllConfigurationToolStripMenuItem
            // 
            resources.ApplyResources(this.resetAllConfigurationToolStripMenuItem, "resetAllConfigurationToolStripMenuItem");
            this.resetAllConfigurationToolStripMenuItem.Name = "resetAllConfigurationToolStripMenuItem";
            this.resetAllConfigurationToolStripMenuItem.Click += new System.EventHandler(this.resetAllConfigurationMenuItem_Click);
            // 
            // downloadAllUnitsMenuItem
            // 
            resources.ApplyResources(this.downloadAllUnitsMenuItem, "downloadAllUnitsMenuItem");
            this.downloadAllUnitsMenuItem.Name = "downloadAllUnitsMenuItem";
            this.downloadAllUnitsMenuItem.Click += new System.EventHandler(this.downloadAllUnitsMenuItem_Click);
            // 
            // uploadAllUnitsMenuItem
            // 
            resources.ApplyResources(this.uploadAllUnitsMenuItem, "uploadAllUnitsMenuItem");
            this.uploadAllUnitsMenuItem.Name = "uploadAllUnitsMenuItem";
            // 
            // toolStripSeparator10
            // 
            this.toolStripSeparator10.Name = "toolStripSeparator10";
            resources.ApplyResources(this.toolStripSeparator10, "toolStripSeparator10");
            // 
            // updateFirmwareToolStripMenuItem
            // 
            resources.ApplyResources(this.updateFirmwareToolStripMenuItem, "updateFirmwareToolStripMenuItem");
            this.updateFirmwareToolStripMenuItem.Name = "updateFirmwareToolStripMenuItem";
            this.updateFirmwareToolStripMenuItem.Click += new System.EventHandler(this.updateFirmwareMenuItem_Click);
            // 
            // updateAllFirmawareToolStripMenuItem
            // 
            resources.ApplyResources(this.updateAllFirmawareToolStripMenuItem, "updateAllFirmawareToolStripMenuItem");
            this.updateAllFirmawareToolStripMenuItem.Name = "updateAllFirmawareToolStripMenuItem";
            // 
            // settinToolStripMenuItem
            // 
            this.settinToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.languageToolStripMenuItem,
            this.optionsToolStripMenuItem});
            this.settinToolStripMenuItem.Name = "settinToolStripMenuItem";
            resources.ApplyResources(this.settinToolStripMenuItem, "settinToolStripMenuItem");
            // 
            // languageToolStripMenuItem
            // 
            this.languageToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.englishToolStripMenuItem,
            this.italianToolStripMenuItem,
            this.germanToolStripMenuItem,
            this.frenchToolStripMenuItem,
            this.portugueseToolStripMenuItem,
            this.spanishToolStripMenuItem});
            this.languageToolStripMenuItem.Name = "languageToolStripMenuItem";
            resources.ApplyResources(this.languageToolStripMenuItem, "languageToolStripMenuItem");
            // 
            // englishToolStripMenuItem
            // 
            this.englishToolStripMenuItem.CheckOnClick = true;
            this.englishToolStripMenuItem.Name = "englishToolStripMenuItem";
            resources.ApplyResources(this.englishToolStripMenuItem, "englishToolStripMenuItem");
            this.englishToolStripMenuItem.Tag = "0";
            this.englishToolStripMenuItem.Click += new System.EventHandler(this.langugeMenuItem_Clicked);
            // 
            // italianToolStripMenuItem
            // 
            this.italianToolStripMenuItem.CheckOnClick = true;
            this.italianToolStripMenuItem.Name = "italianToolStripMenuItem";
            resources.ApplyResources(this.italianToolStripMenuItem, "italianToolStripMenuItem");
            this.italianToolStripMenuItem.Tag = "1";
            this.italianToolStripMenuItem.Click += new System.EventHandler(this.langugeMenuItem_Clicked);
            // 
            // germanToolStripMenuItem
            // 
            this.germanToolStripMenuItem.CheckOnClick = true;
            this.germanToolStripMenuItem.Name = "germanToolStripMenuItem";
            resources.ApplyResources(this.germanToolStripMenuItem, "germanToolStripMenuItem");
            this.germanToolStripMenuItem.Tag = "2";
            this.germanToolStripMenuItem.Click += new System.EventHandler(this.langugeMenuItem_Clicked);
            // 
            // frenchToolStripMenuItem
            // 
            this.frenchToolStripMenuItem.CheckOnClick = true;
            this.frenchToolStripMenuItem.Name = "frenchToolStripMenuItem";
            resources.ApplyResources(this.frenchToolStripMenuItem, "frenchToolStripMenuItem");
            this.frenchToolStripMenuItem.Tag = "3";
            this.frenchToolStripMenuItem.Click += new System.EventHandler(this.langugeMenuItem_Clicked);
            // 
            // portugueseToolStripMenuItem
            // 
            this.portugueseToolStripMenuItem.CheckOnClick = true;
            this.portugueseToolStripMenuItem.Name = "portugueseToolStripMenuItem";
            resources.ApplyResources(this.portugueseToolStripMenuItem, "portugueseToolStripMenuItem");
            this.portugueseToolStripMenuItem.Tag = "4";
            this.portugueseToolStripMenuItem.Click += new System.EventHandler(this.langugeMenuItem_Clicked);
            // 
            // spanishToolStripMenuItem
            // 
            this.spanishToolStripMenuItem.CheckOnClick = true;
            this.spanishToolStripMenuItem.Name = "spanishToolStripMenuItem";
            resources.ApplyResources(this.spanishToolStripMenuItem, "spanishToolStripMenuItem");
            this.spanishToolStripMenuItem.Tag = "5";
            this.spanishToolStripMenuItem.Click += new System.EventHandler(this.langugeMenuItem_Clicked);
            // 
            // optionsToolStripMenuItem
            // 
            resources.ApplyResources(this.optionsToolStripMenuItem, "optionsToolStripMenuItem");
            this.optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.helpToolStripMenuItem1,
            this.aboatToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            resources.ApplyResources(this.helpToolStripMenuItem, "helpToolStripMenuItem");
            // 
            // helpToolStripMenuItem1
            // 
            resources.ApplyResources(this.helpToolStripMenuItem1, "helpToolStripMenuItem1");
            this.helpToolStripMenuItem1.Name = "helpToolStripMenuItem1";
            // 
            // aboatToolStripMenuItem
            // 
            this.aboatToolStripMenuItem.Name = "aboatToolStripMenuItem";
            resources.ApplyResources(this.aboatToolStripMenuItem, "aboatToolStripMenuItem");
            this.aboatToolStripMenuItem.Click += new System.EventHandler(this.aboatToolStripMenuItem_Click);
            // 
            // toolStrip1
            // 
            this.toolStrip1.BackColor = System.Drawing.SystemColors.Control;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newProjectButton,
            this.openButton,
            this.saveButton,
            this.printButton,
            this.printPreviewButton,
            this.toolStripSeparator4,
            this.toolStripLabel1,
            this.searchBoardsChoiceComboBox,
            this.toolStripButton1,
            this.toolStripSeparator11});
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Name = "toolStrip1";
            // 
            // newProjectButton
            // 
            this.newProjectButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.newProjectButton, "newProjectButton");
            this.newProjectButton.Name = "newProjectButton";
            this.newProjectButton.Click += new System.EventHandler(this.newProjectToolStripMenuItem_Click);
            // 
            // openButton
            // 
            this.openButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.openButton, "openButton");
            this.openButton.Name = "openButton";
            this.openButton.Click += new System.EventHandler(this.openProjectToolStripMenuItem_Click);
            // 
            // saveButton
            // 
            this.saveButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.saveButton, "saveButton");
            this.saveButton.Name = "saveButton";
            this.saveButton.Click += new System.EventHandler(this.save_Click);
            // 
            // printButton
            // 
            this.printButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.printButton, "printButton");
            this.printButton.Name = "printButton";
            this.printButton.Click += new System.EventHandler(this.printButton_Click);
            // 
            // printPreviewButton
            // 
            this.printPreviewButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.printPreviewButton, "printPreviewButton");
            this.printPreviewButton.Name = "printPreviewButton";
            this.printPreviewButton.Click += new System.EventHandler(this.printPreviewButton_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            resources.ApplyResources(this.toolStripLabel1, "toolStripLabel1");
            // 
            // searchBoardsChoiceComboBox
            // 
            this.searchBoardsChoiceComboBox.Items.AddRange(new object[] {
            resources.GetString("searchBoardsChoiceComboBox.Items"),
            resources.GetString("searchBoardsChoiceComboBox.Items1"),
            resources.GetString("searchBoardsChoiceComboBox.Items2"),
            resources.GetString("searchBoardsChoiceComboBox.Items3"),
            resources.GetString("searchBoardsChoiceComboBox.Items4"),
            resources.GetString("searchBoardsChoiceComboBox.Items5"),
            resources.GetString("searchBoardsChoiceComboBox.Items6")});
            this.searchBoardsChoiceComboBox.Name = "searchBoardsChoiceComboBox";
            resources.ApplyResources(this.searchBoardsChoiceComboBox, "searchBoardsChoiceComboBox");
            this.searchBoardsChoiceComboBox.SelectedIndexChanged += new System.EventHandler(this.searchBoardsChoiceComboBox_SelectedIndexChanged);
            this.searchBoardsChoiceComboBox.Click += new System.EventHandler(this.searchBoardsChoiceComboBox_Click);
            this.searchBoardsChoiceComboBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.searchBoardsChoiceComboBox_KeyPress);
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton1.Image = global::VideoEntryPhoneConfigurator.Properties.Resources.Find;
            resources.ApplyResources(this.toolStripButton1, "toolStripButton1");
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Click += new System.EventHandler(this.toolStripButton1_Click);
            // 
            // toolStripSeparator11
            // 
            this.toolStripSeparator11.Name = "toolStripSeparator11";
            resources.ApplyResources(this.toolStripSeparator11, "toolStripSeparator11");
            // 
            // statusStrip1
            // 
            this.statusStrip1.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.statusStrip1, "statusStrip1");
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.progressBar,
            this.progressLabel,
            this.progressStatusLabel});
            this.statusStrip1.Name = "statusStrip1";
            // 
            // progressBar
            // 
            this.progressBar.Name = "progressBar";
            resources.ApplyResources(this.progressBar, "progressBar");
            this.progressBar.Step = 1;
            // 
            // progressLabel
            // 
            this.progressLabel.Name = "progressLabel";
            resources.ApplyResources(this.progressLabel, "progressLabel");
            // 
            // progressStatusLabel
            // 
            this.progressStatusLabel.Name = "progressStatusLabel";
            resources.ApplyResources(this.progressStatusLabel, "progressStatusLabel");
            // 
            // toolStripSplitButton1
            // 
            this.toolStripSplitButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripSplitButton1.Name = "toolStripSplitButton1";
            resources.ApplyResources(this.toolStripSplitButton1, "toolStripSplitButton1");
            // 
            // apartmentEditContextMenu
            // 
            this.apartmentEditContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addToolStripMenuItem,
            this.compoundItemRenameMenuItem,
            this.removeToolStripMenuItem});
            this.apartmentEditContextMenu.Name = "contextMenuStrip1";
            resources.ApplyResources(this.apartmentEditContextMenu, "apartmentEditContextMenu");
            this.apartmentEditContextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.treeNodeContextMenu_Opening);
            this.apartmentEditContextMenu.Opened += new System.EventHandler(this.apartmentEditContextMenu_Opened);
            // 
            // addToolStripMenuItem
            // 
            this.addToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.floorToolStripMenuItem,
            this.frontDoorToolStripMenuItem,
            this.addBuildingRelaysMenuItem,
            this.addBuildingCamerasMenuItem,
            this.apartmentToolStripMenuItem});
            this.addToolStripMenuItem.Name = "addToolStripMenuItem";
            resources.ApplyResources(this.addToolStripMenuItem, "addToolStripMenuItem");
            // 
            // floorToolStripMenuItem
            // 
            this.floorToolStripMenuItem.Name = "floorToolStripMenuItem";
            resources.ApplyResources(this.floorToolStripMenuItem, "floorToolStripMenuItem");
            this.floorToolStripMenuItem.Click += new System.EventHandler(this.floorToolStripMenuItem_Click);
            // 
            // frontDoorToolStripMenuItem
            // 
            this.frontDoorToolStripMenuItem.Name = "frontDoorToolStripMenuItem";
            resources.ApplyResources(this.frontDoorToolStripMenuItem, "frontDoorToolStripMenuItem");
            this.frontDoorToolStripMenuItem.Click += new System.EventHandler(this.addBuildFrontDoor_Click);
            // 
            // addBuildingRelaysMenuItem
            // 
            this.addBuildingRelaysMenuItem.Name = "addBuildingRelaysMenuItem";
            resources.ApplyResources(this.addBuildingRelaysMenuItem, "addBuildingRelaysMenuItem");
            this.addBuildingRelaysMenuItem.Click += new System.EventHandler(this.addBuildingRelaysMenuItem_Click);
            // 
            // addBuildingCamerasMenuItem
            // 
            this.addBuildingCamerasMenuItem.Name = "addBuildingCamerasMenuItem";
            resources.ApplyResources(this.addBuildingCamerasMenuItem, "addBuildingCamerasMenuItem");
            this.addBuildingCamerasMenuItem.Click += new System.EventHandler(this.addBuildingCamerasMenuItem_Click);
            // 
            // apartmentToolStripMenuItem
            // 
            this.apartmentToolStripMenuItem.Name = "apartmentToolStripMenuItem";
            resources.ApplyResources(this.apartmentToolStripMenuItem, "apartmentToolStripMenuItem");
            this.apartmentToolStripMenuItem.Click += new System.EventHandler(this.apartmentToolStripMenuItem_Click);
            // 
            // compoundItemRenameMenuItem
            // 
            this.compoundItemRenameMenuItem.Name = "compoundItemRenameMenuItem";
            resources.ApplyResources(this.compoundItemRenameMenuItem, "compoundItemRenameMenuItem");
            this.compoundItemRenameMenuItem.Click += new System.EventHandler(this.compoundItemRenameMenuItem_Click);
            // 
            // removeToolStripMenuItem
            // 
            this.removeToolStripMenuItem.Name = "removeToolStripMenuItem";
            resources.ApplyResources(this.removeToolStripMenuItem, "removeToolStripMenuItem");
            this.removeToolStripMenuItem.Click += new System.EventHandler(this.removeMenuItem_Click);
            // 
            // apartmentItemContextMenu
            // 
            this.apartmentItemContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.apartmnetRemoveMenuItem,
            this.apartmentRenameMenuItem,
            this.toolStripSeparator12,
            this.apartmentDownloadConfigurationMenuItem});
            this.apartmentItemContextMenu.Name = "contextMenuStrip1";
            resources.ApplyResources(this.apartmentItemContextMenu, "apartmentItemContextMenu");
            this.apartmentItemContextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.treeNodeContextMenu_Opening);
            // 
            // apartmnetRemoveMenuItem
            // 
            this.apartmnetRemoveMenuItem.Name = "apartmnetRemoveMenuItem";
            resources.ApplyResources(this.apartmnetRemoveMenuItem, "apartmnetRemoveMenuItem");
            this.apartmnetRemoveMenuItem.Click += new System.EventHandler(this.removeMenuItem_Click);
            // 
            // apartmentRenameMenuItem
            // 
            this.apartmentRenameMenuItem.Name = "apartmentRenameMenuItem";
            resources.ApplyResources(this.apartmentRenameMenuItem, "apartmentRenameMenuItem");
            this.apartmentRenameMenuItem.Click += new System.EventHandler(this.apartmentRenameMenuItem_Click);
            // 
            // toolStripSeparator12
            // 
            this.toolStripSeparator12.Name = "toolStripSeparator12";
            resources.ApplyResources(this.toolStripSeparator12, "toolStripSeparator12");
            // 
            // apartmentDownloadConfigurationMenuItem
            // 
            this.apartmentDownloadConfigurationMenuItem.Name = "apartmentDownloadConfigurationMenuItem";
            resources.ApplyResources(this.apartmentDownloadConfigurationMenuItem, "apartmentDownloadConfigurationMenuItem");
            this.apartmentDownloadConfigurationMenuItem.Click += new System.EventHandler(this.apartmentDownloadConfigurationMenuItem_Click);
            // 
            // openProjectFileDialog
            // 
            this.openProjectFileDialog.InitialDirectory = System.Environment.ExpandEnvironmentVariables("%HOMEPATH%");
            // 
            // unitContextMenu
            // 
            this.unitContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.removeUnitMenuItem,
            this.toolStripSeparator6,
            this.connectMenuItem,
            this.disconnectUnitMenuItem,
            this.toolStripSeparator7,
            this.setUnitCurrentDateContextMenu,
            this.toolStripSeparator16,
            this.resetUnitConfigurationMenuItem,
            this.downloadUnitConfigMenuItem,
            this.toolStripSeparator8,
            this.downloadFirmwareMenuItem});
            this.unitContextMenu.Name = "contextMenuStrip1";
            resources.ApplyResources(this.unitContextMenu, "unitContextMenu");
            this.unitContextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.treeNodeContextMenu_Opening);
            this.unitContextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.unitContextMenu_Opening);
            // 
            // removeUnitMenuItem
            // 
            this.removeUnitMenuItem.Name = "removeUnitMenuItem";
            resources.ApplyResources(this.removeUnitMenuItem, "removeUnitMenuItem");
            this.removeUnitMenuItem.Click += new System.EventHandler(this.removeMenuItem_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            resources.ApplyResources(this.toolStripSeparator6, "toolStripSeparator6");
            // 
            // connectMenuItem
            // 
            this.connectMenuItem.Name = "connectMenuItem";
            resources.ApplyResources(this.connectMenuItem, "connectMenuItem");
            this.connectMenuItem.Click += new System.EventHandler(this.connectMenuItem_Click);
            // 
            // disconnectUnitMenuItem
            // 
            this.disconnectUnitMenuItem.Name = "disconnectUnitMenuItem";
            resources.ApplyResources(this.disconnectUnitMenuItem, "disconnectUnitMenuItem");
            this.disconnectUnitMenuItem.Click += new System.EventHandler(this.disconnectUnitMenuItem_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            resources.ApplyResources(this.toolStripSeparator7, "toolStripSeparator7");
            // 
            // setUnitCurrentDateContextMenu
            // 
            resources.ApplyResources(this.setUnitCurrentDateContextMenu, "setUnitCurrentDateContextMenu");
            this.setUnitCurrentDateContextMenu.Name = "setUnitCurrentDateContextMenu";
            this.setUnitCurrentDateContextMenu.Click += new System.EventHandler(this.setDateTimeMenuItem_Click);
            // 
            // toolStripSeparator16
            // 
            this.toolStripSeparator16.Name = "toolStripSeparator16";
            resources.ApplyResources(this.toolStripSeparator16, "toolStripSeparator16");
            // 
            // resetUnitConfigurationMenuItem
            // 
            resources.ApplyResources(this.resetUnitConfigurationMenuItem, "resetUnitConfigurationMenuItem");
            this.resetUnitConfigurationMenuItem.Name = "resetUnitConfigurationMenuItem";
            this.resetUnitConfigurationMenuItem.Click += new System.EventHandler(this.resetConfigurationMenuItem_Click);
            // 
            // downloadUnitConfigMenuItem
            // 
            resources.ApplyResources(this.downloadUnitConfigMenuItem, "downloadUnitConfigMenuItem");
            this.downloadUnitConfigMenuItem.Name = "downloadUnitConfigMenuItem";
            this.downloadUnitConfigMenuItem.Click += new System.EventHandler(this.downloadUnitConfigMenuItem_Click);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            resources.ApplyResources(this.toolStripSeparator8, "toolStripSeparator8");
            // 
            // downloadFirmwareMenuItem
            // 
            this.downloadFirmwareMenuItem.Name = "downloadFirmwareMenuItem";
            resources.ApplyResources(this.downloadFirmwareMenuItem, "downloadFirmwareMenuItem");
            this.downloadFirmwareMenuItem.Click += new System.EventHandler(this.updateFirmwareMenuItem_Click);
            // 
            // auFdusListView
            // 
            this.auFdusListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.FDUNo,
            this.FDUText,
            this.FDUType});
            this.auFdusListView.FullRowSelect = true;
            this.auFdusListView.GridLines = true;
            resources.ApplyResources(this.auFdusListView, "auFdusListView");
            this.auFdusListView.Name = "auFdusListView";
            this.auFdusListView.UseCompatibleStateImageBehavior = false;
            this.auFdusListView.View = System.Windows.Forms.View.Details;
            // 
            // FDUNo
            // 
            resources.ApplyResources(this.FDUNo, "FDUNo");
            // 
            // FDUText
            // 
            resources.ApplyResources(this.FDUText, "FDUText");
            // 
            // FDUType
            // 
            resources.ApplyResources(this.FDUType, "FDUType");
            // 
            // cameraNo
            // 
            resources.ApplyResources(this.cameraNo, "cameraNo");
            // 
            // cameraText
            // 
            resources.ApplyResources(this.cameraText, "cameraText");
            // 
            // CameraUnit
            // 
            resources.ApplyResources(this.CameraUnit, "CameraUnit");
            // 
            // auIntercomListView
            // 
            this.auIntercomListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.AUNo,
            this.IntercomText,
            this.ApartmentUnit});
            this.auIntercomListView.FullRowSelect = true;
            this.auIntercomListView.GridLines = true;
            this.auIntercomListView.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("auIntercomListView.Items"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("auIntercomListView.Items1"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("auIntercomListView.Items2"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("auIntercomListView.Items3")))});
            resources.ApplyResources(this.auIntercomListView, "auIntercomListView");
            this.auIntercomListView.Name = "auIntercomListView";
            this.auIntercomListView.UseCompatibleStateImageBehavior = false;
            this.auIntercomListView.View = System.Windows.Forms.View.Details;
            // 
            // AUNo
            // 
            resources.ApplyResources(this.AUNo, "AUNo");
            // 
            // IntercomText
            // 
            resources.ApplyResources(this.IntercomText, "IntercomText");
            // 
            // ApartmentUnit
            // 
            resources.ApplyResources(this.ApartmentUnit, "ApartmentUnit");
            // 
            // auOutercomsListView
            // 
            this.auOutercomsListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.ApNo,
            this.ApText,
            this.ApartmentColumnHeader});
            this.auOutercomsListView.FullRowSelect = true;
            this.auOutercomsListView.GridLines = true;
            this.auOutercomsListView.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("auOutercomsListView.Items"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("auOutercomsListView.Items1"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("auOutercomsListView.Items2"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("auOutercomsListView.Items3")))});
            resources.ApplyResources(this.auOutercomsListView, "auOutercomsListView");
            this.auOutercomsListView.Name = "auOutercomsListView";
            this.auOutercomsListView.UseCompatibleStateImageBehavior = false;
            this.auOutercomsListView.View = System.Windows.Forms.View.Details;
            // 
            // ApNo
            // 
            resources.ApplyResources(this.ApNo, "ApNo");
            // 
            // ApText
            // 
            resources.ApplyResources(this.ApText, "ApText");
            // 
            // ApartmentColumnHeader
            // 
            resources.ApplyResources(this.ApartmentColumnHeader, "ApartmentColumnHeader");
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackgroundImage = global::VideoEntryPhoneConfigurator.Properties.Resources.logo2;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(2)))), ((int)(((byte)(25)))), ((int)(((byte)(49)))));
            this.tableLayoutPanel1.Controls.Add(this.pictureBox1, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.compoundTreeView, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.configTabs, 1, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // configTabs
            // 
            this.configTabs.Controls.Add(this.unitsTabPage);
            this.configTabs.Controls.Add(this.fduButtonsTabPage);
            this.configTabs.Controls.Add(this.apartmentTabPage);
            this.configTabs.Controls.Add(this.auTabPage);
            this.configTabs.Controls.Add(this.camTabPage);
            resources.ApplyResources(this.configTabs, "configTabs");
            this.configTabs.Multiline = true;
            this.configTabs.Name = "configTabs";
            this.configTabs.SelectedIndex = 0;
            this.configTabs.Selecting += new System.Windows.Forms.TabControlCancelEventHandler(this.configTabs_Selecting);
            // 
            // unitsTabPage
            // 
            this.unitsTabPage.Controls.Add(this.unitsTableLayoutPanel);
            resources.ApplyResources(this.unitsTabPage, "unitsTabPage");
            this.unitsTabPage.Name = "unitsTabPage";
            this.unitsTabPage.UseVisualStyleBackColor = true;
            // 
            // unitsTableLayoutPanel
            // 
            resources.ApplyResources(this.unitsTableLayoutPanel, "unitsTableLayoutPanel");
            this.unitsTableLayoutPanel.Controls.Add(this.label3, 1, 2);
            this.unitsTableLayoutPanel.Controls.Add(this.label1, 1, 0);
            this.unitsTableLayoutPanel.Controls.Add(this.relayUnitslistView, 1, 5);
            this.unitsTableLayoutPanel.Controls.Add(this.camsListView, 1, 3);
            this.unitsTableLayoutPanel.Controls.Add(this.fdusListView, 1, 1);
            this.unitsTableLayoutPanel.Controls.Add(this.label6, 0, 0);
            this.unitsTableLayoutPanel.Controls.Add(this.ausListview, 0, 1);
            this.unitsTableLayoutPanel.Controls.Add(this.AvailableRelaysCaption, 1, 4);
            this.unitsTableLayoutPanel.Name = "unitsTableLayoutPanel";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // relayUnitslistView
            // 
            this.relayUnitslistView.AllowColumnReorder = true;
            this.relayUnitslistView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader26,
            this.columnHeader7,
            this.columnHeader10});
            resources.ApplyResources(this.relayUnitslistView, "relayUnitslistView");
            this.relayUnitslistView.FullRowSelect = true;
            this.relayUnitslistView.Name = "relayUnitslistView";
            this.relayUnitslistView.UseCompatibleStateImageBehavior = false;
            this.relayUnitslistView.View = System.Windows.Forms.View.Details;
            this.relayUnitslistView.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.unitListview_MouseDoubleClick);
            this.relayUnitslistView.DragDrop += new System.Windows.Forms.DragEventHandler(this.unitListview_DragDrop);
            this.relayUnitslistView.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.unitListView_ItemDrag);
            // 
            // columnHeader26
            // 
            resources.ApplyResources(this.columnHeader26, "columnHeader26");
            // 
            // columnHeader7
            // 
            resources.ApplyResources(this.columnHeader7, "columnHeader7");
            // 
            // columnHeader10
            // 
            resources.ApplyResources(this.columnHeader10, "columnHeader10");
            // 
            // camsListView
            // 
            this.camsListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader25,
            this.columnHeader4,
            this.columnHeader5});
            resources.ApplyResources(this.camsListView, "camsListView");
            this.camsListView.FullRowSelect = true;
            this.camsListView.Name = "camsListView";
            this.camsListView.UseCompatibleStateImageBehavior = false;
            this.camsListView.View = System.Windows.Forms.View.Details;
            this.camsListView.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.unitListview_MouseDoubleClick);
            this.camsListView.DragDrop += new System.Windows.Forms.DragEventHandler(this.unitListview_DragDrop);
            this.camsListView.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.unitListView_ItemDrag);
            // 
            // columnHeader25
            // 
            resources.ApplyResources(this.columnHeader25, "columnHeader25");
            // 
            // columnHeader4
            // 
            resources.ApplyResources(this.columnHeader4, "columnHeader4");
            // 
            // columnHeader5
            // 
            resources.ApplyResources(this.columnHeader5, "columnHeader5");
            // 
            // fdusListView
            // 
            this.fdusListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader24,
            this.Code,
            this.Type});
            resources.ApplyResources(this.fdusListView, "fdusListView");
            this.fdusListView.FullRowSelect = true;
            this.fdusListView.Name = "fdusListView";
            this.fdusListView.UseCompatibleStateImageBehavior = false;
            this.fdusListView.View = System.Windows.Forms.View.Details;
            this.fdusListView.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.unitListview_MouseDoubleClick);
            this.fdusListView.DragDrop += new System.Windows.Forms.DragEventHandler(this.unitListview_DragDrop);
            this.fdusListView.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.unitListView_ItemDrag);
            // 
            // columnHeader24
            // 
            resources.ApplyResources(this.columnHeader24, "columnHeader24");
            // 
            // Code
            // 
            resources.ApplyResources(this.Code, "Code");
            // 
            // Type
            // 
            resources.ApplyResources(this.Type, "Type");
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // ausListview
            // 
            this.ausListview.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader23,
            this.columnHeader2,
            this.columnHeader3});
            resources.ApplyResources(this.ausListview, "ausListview");
            this.ausListview.FullRowSelect = true;
            this.ausListview.Name = "ausListview";
            this.unitsTableLayoutPanel.SetRowSpan(this.ausListview, 5);
            this.ausListview.UseCompatibleStateImageBehavior = false;
            this.ausListview.View = System.Windows.Forms.View.Details;
            this.ausListview.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.unitListview_MouseDoubleClick);
            this.ausListview.DragDrop += new System.Windows.Forms.DragEventHandler(this.unitListview_DragDrop);
            this.ausListview.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.unitListView_ItemDrag);
            // 
            // columnHeader23
            // 
            resources.ApplyResources(this.columnHeader23, "columnHeader23");
            // 
            // columnHeader2
            // 
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            // 
            // columnHeader3
            // 
            resources.ApplyResources(this.columnHeader3, "columnHeader3");
            // 
            // AvailableRelaysCaption
            // 
            resources.ApplyResources(this.AvailableRelaysCaption, "AvailableRelaysCaption");
            this.AvailableRelaysCaption.Name = "AvailableRelaysCaption";
            // 
            // fduButtonsTabPage
            // 
            this.fduButtonsTabPage.Controls.Add(this.tableLayoutPanel3);
            resources.ApplyResources(this.fduButtonsTabPage, "fduButtonsTabPage");
            this.fduButtonsTabPage.Name = "fduButtonsTabPage";
            this.fduButtonsTabPage.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel3
            // 
            resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
            this.tableLayoutPanel3.Controls.Add(this.fduButtonsListView, 1, 0);
            this.tableLayoutPanel3.Controls.Add(this.FduProperties, 0, 0);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            // 
            // fduButtonsListView
            // 
            this.fduButtonsListView.AllowDrop = true;
            this.fduButtonsListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader8,
            this.columnHeader14,
            this.columnHeader9});
            this.fduButtonsListView.ContextMenuStrip = this.fduButtonContextMenu;
            this.fduButtonsListView.FullRowSelect = true;
            this.fduButtonsListView.GridLines = true;
            resources.ApplyResources(this.fduButtonsListView, "fduButtonsListView");
            this.fduButtonsListView.Name = "fduButtonsListView";
            this.tableLayoutPanel3.SetRowSpan(this.fduButtonsListView, 2);
            this.fduButtonsListView.UseCompatibleStateImageBehavior = false;
            this.fduButtonsListView.View = System.Windows.Forms.View.Details;
            this.fduButtonsListView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.fduButtonsListView_MouseDown);
            this.fduButtonsListView.DragDrop += new System.Windows.Forms.DragEventHandler(this.fduButtonsListView_DragDrop);
            this.fduButtonsListView.DragOver += new System.Windows.Forms.DragEventHandler(this.fduButtonsListView_DragOver);
            // 
            // columnHeader8
            // 
            resources.ApplyResources(this.columnHeader8, "columnHeader8");
            // 
            // columnHeader14
            // 
            resources.ApplyResources(this.columnHeader14, "columnHeader14");
            // 
            // columnHeader9
            // 
            resources.ApplyResources(this.columnHeader9, "columnHeader9");
            // 
            // FduProperties
            // 
            this.FduProperties.Controls.Add(this.fduIPAdrsControl);
            this.FduProperties.Controls.Add(this.fduIPAdrsCaption);
            this.FduProperties.Controls.Add(this.fduSetIPButton);
            this.FduProperties.Controls.Add(this.fduUnitsLabel);
            this.FduProperties.Controls.Add(this.fduUnitsCaption);
            this.FduProperties.Controls.Add(this.fduFWVersionLabel);
            this.FduProperties.Controls.Add(this.fduFWVersionCaption);
            this.FduProperties.Controls.Add(this.fduTypeLabel);
            this.FduProperties.Controls.Add(this.fduTypeCaption);
            this.FduProperties.Controls.Add(this.fduMacLabel);
            this.FduProperties.Controls.Add(this.fduMacCaption);
            resources.ApplyResources(this.FduProperties, "FduProperties");
            this.FduProperties.Name = "FduProperties";
            this.FduProperties.TabStop = false;
            // 
            // fduIPAdrsControl
            // 
            this.fduIPAdrsControl.AllowInternalTab = false;
            resources.ApplyResources(this.fduIPAdrsControl, "fduIPAdrsControl");
            this.fduIPAdrsControl.AutoHeight = true;
            this.fduIPAdrsControl.BackColor = System.Drawing.SystemColors.Window;
            this.fduIPAdrsControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.fduIPAdrsControl.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.fduIPAdrsControl.MinimumSize = new System.Drawing.Size(85, 20);
            this.fduIPAdrsControl.Name = "fduIPAdrsControl";
            this.fduIPAdrsControl.ReadOnly = false;
            // 
            // fduIPAdrsCaption
            // 
            resources.ApplyResources(this.fduIPAdrsCaption, "fduIPAdrsCaption");
            this.fduIPAdrsCaption.Name = "fduIPAdrsCaption";
            // 
            // fduSetIPButton
            // 
            resources.ApplyResources(this.fduSetIPButton, "fduSetIPButton");
            this.fduSetIPButton.Name = "fduSetIPButton";
            this.fduSetIPButton.UseVisualStyleBackColor = true;
            this.fduSetIPButton.Click += new System.EventHandler(this.fduSetIPButton_Click);
            // 
            // fduUnitsLabel
            // 
            resources.ApplyResources(this.fduUnitsLabel, "fduUnitsLabel");
            this.fduUnitsLabel.ForeColor = System.Drawing.Color.Blue;
            this.fduUnitsLabel.Name = "fduUnitsLabel";
            // 
            // fduUnitsCaption
            // 
            resources.ApplyResources(this.fduUnitsCaption, "fduUnitsCaption");
            this.fduUnitsCaption.Name = "fduUnitsCaption";
            // 
            // fduFWVersionLabel
            // 
            resources.ApplyResources(this.fduFWVersionLabel, "fduFWVersionLabel");
            this.fduFWVersionLabel.ForeColor = System.Drawing.Color.Blue;
            this.fduFWVersionLabel.Name = "fduFWVersionLabel";
            // 
            // fduFWVersionCaption
            // 
            resources.ApplyResources(this.fduFWVersionCaption, "fduFWVersionCaption");
            this.fduFWVersionCaption.Name = "fduFWVersionCaption";
            // 
            // fduTypeLabel
            // 
            resources.ApplyResources(this.fduTypeLabel, "fduTypeLabel");
            this.fduTypeLabel.ForeColor = System.Drawing.Color.Blue;
            this.fduTypeLabel.Name = "fduTypeLabel";
            // 
            // fduTypeCaption
            // 
            resources.ApplyResources(this.fduTypeCaption, "fduTypeCaption");
            this.fduTypeCaption.Name = "fduTypeCaption";
            // 
            // fduMacLabel
            // 
            resources.ApplyResources(this.fduMacLabel, "fduMacLabel");
            this.fduMacLabel.ForeColor = System.Drawing.Color.Blue;
            this.fduMacLabel.Name = "fduMacLabel";
            // 
            // fduMacCaption
            // 
            resources.ApplyResources(this.fduMacCaption, "fduMacCaption");
            this.fduMacCaption.Name = "fduMacCaption";
            // 
            // apartmentTabPage
            // 
            this.apartmentTabPage.Controls.Add(this.tableLayoutPanel2);
            resources.ApplyResources(this.apartmentTabPage, "apartmentTabPage");
            this.apartmentTabPage.Name = "apartmentTabPage";
            this.apartmentTabPage.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.aparmentsAUlabel, 0, 4);
            this.tableLayoutPanel2.Controls.Add(this.insideIntercomListview, 0, 5);
            this.tableLayoutPanel2.Controls.Add(this.label7, 1, 2);
            this.tableLayoutPanel2.Controls.Add(this.apartmentFdusListView, 1, 3);
            this.tableLayoutPanel2.Controls.Add(this.apartmentRelaysListView, 1, 5);
            this.tableLayoutPanel2.Controls.Add(this.apartmentCamerasListView, 1, 1);
            this.tableLayoutPanel2.Controls.Add(this.ApartmentPropertiesGroupBox, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.apartmentCamsLabel, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.apartmentRelaysLabel, 1, 4);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // aparmentsAUlabel
            // 
            resources.ApplyResources(this.aparmentsAUlabel, "aparmentsAUlabel");
            this.aparmentsAUlabel.Name = "aparmentsAUlabel";
            // 
            // insideIntercomListview
            // 
            this.insideIntercomListview.AllowDrop = true;
            this.insideIntercomListview.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader11,
            this.columnHeader18});
            resources.ApplyResources(this.insideIntercomListview, "insideIntercomListview");
            this.insideIntercomListview.FullRowSelect = true;
            this.insideIntercomListview.GridLines = true;
            this.insideIntercomListview.Name = "insideIntercomListview";
            this.insideIntercomListview.UseCompatibleStateImageBehavior = false;
            this.insideIntercomListview.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader11
            // 
            resources.ApplyResources(this.columnHeader11, "columnHeader11");
            // 
            // columnHeader18
            // 
            resources.ApplyResources(this.columnHeader18, "columnHeader18");
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // apartmentFdusListView
            // 
            this.apartmentFdusListView.AllowDrop = true;
            this.apartmentFdusListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader15,
            this.columnHeader16,
            this.columnHeader17});
            resources.ApplyResources(this.apartmentFdusListView, "apartmentFdusListView");
            this.apartmentFdusListView.FullRowSelect = true;
            this.apartmentFdusListView.GridLines = true;
            this.apartmentFdusListView.Name = "apartmentFdusListView";
            this.apartmentFdusListView.UseCompatibleStateImageBehavior = false;
            this.apartmentFdusListView.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader15
            // 
            resources.ApplyResources(this.columnHeader15, "columnHeader15");
            // 
            // columnHeader16
            // 
            resources.ApplyResources(this.columnHeader16, "columnHeader16");
            // 
            // columnHeader17
            // 
            resources.ApplyResources(this.columnHeader17, "columnHeader17");
            // 
            // apartmentRelaysListView
            // 
            this.apartmentRelaysListView.AllowDrop = true;
            this.apartmentRelaysListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader6});
            this.apartmentRelaysListView.ContextMenuStrip = this.ApartmentRelaysContextMenuStrip;
            resources.ApplyResources(this.apartmentRelaysListView, "apartmentRelaysListView");
            this.apartmentRelaysListView.FullRowSelect = true;
            this.apartmentRelaysListView.GridLines = true;
            this.apartmentRelaysListView.Name = "apartmentRelaysListView";
            this.apartmentRelaysListView.UseCompatibleStateImageBehavior = false;
            this.apartmentRelaysListView.View = System.Windows.Forms.View.Details;
            this.apartmentRelaysListView.DragDrop += new System.Windows.Forms.DragEventHandler(this.apartmentRelaysListView_DragDrop);
            this.apartmentRelaysListView.DragOver += new System.Windows.Forms.DragEventHandler(this.apartmentRelaysListView_DragOver);
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // columnHeader6
            // 
            resources.ApplyResources(this.columnHeader6, "columnHeader6");
            // 
            // ApartmentRelaysContextMenuStrip
            // 
            this.ApartmentRelaysContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.RemoveItemFromApMenuItem});
            this.ApartmentRelaysContextMenuStrip.Name = "ApartmentcontextMenuStrip";
            resources.ApplyResources(this.ApartmentRelaysContextMenuStrip, "ApartmentRelaysContextMenuStrip");
            // 
            // RemoveItemFromApMenuItem
            // 
            this.RemoveItemFromApMenuItem.Name = "RemoveItemFromApMenuItem";
            resources.ApplyResources(this.RemoveItemFromApMenuItem, "RemoveItemFromApMenuItem");
            this.RemoveItemFromApMenuItem.Click += new System.EventHandler(this.RemoveItemFromApMenuItem_Click);
            // 
            // apartmentCamerasListView
            // 
            this.apartmentCamerasListView.AllowDrop = true;
            this.apartmentCamerasListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader12,
            this.columnHeader13});
            this.apartmentCamerasListView.ContextMenuStrip = this.ApartmentCameraContextMenuStrip;
            resources.ApplyResources(this.apartmentCamerasListView, "apartmentCamerasListView");
            this.apartmentCamerasListView.FullRowSelect = true;
            this.apartmentCamerasListView.GridLines = true;
            this.apartmentCamerasListView.Name = "apartmentCamerasListView";
            this.apartmentCamerasListView.UseCompatibleStateImageBehavior = false;
            this.apartmentCamerasListView.View = System.Windows.Forms.View.Details;
            this.apartmentCamerasListView.DragDrop += new System.Windows.Forms.DragEventHandler(this.apartmentCamerasListView_DragDrop);
            this.apartmentCamerasListView.DragOver += new System.Windows.Forms.DragEventHandler(this.apartmentCamerasListView_DragOver);
            // 
            // columnHeader12
            // 
            resources.ApplyResources(this.columnHeader12, "columnHeader12");
            // 
            // columnHeader13
            // 
            resources.ApplyResources(this.columnHeader13, "columnHeader13");
            // 
            // ApartmentCameraContextMenuStrip
            // 
            this.ApartmentCameraContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.removeApartmentCamMenuItem});
            this.ApartmentCameraContextMenuStrip.Name = "ame";
            resources.ApplyResources(this.ApartmentCameraContextMenuStrip, "ApartmentCameraContextMenuStrip");
            // 
            // removeApartmentCamMenuItem
            // 
            this.removeApartmentCamMenuItem.Name = "removeApartmentCamMenuItem";
            resources.ApplyResources(this.removeApartmentCamMenuItem, "removeApartmentCamMenuItem");
            this.removeApartmentCamMenuItem.Click += new System.EventHandler(this.removeApartmentCamMenuItem_Click);
            // 
            // ApartmentPropertiesGroupBox
            // 
            this.ApartmentPropertiesGroupBox.Controls.Add(this.residentLastNameLabel);
            this.ApartmentPropertiesGroupBox.Controls.Add(this.residentLastNameTextBox);
            this.ApartmentPropertiesGroupBox.Controls.Add(this.residentFirstNameTextBox);
            this.ApartmentPropertiesGroupBox.Controls.Add(this.residentNameLabel);
            this.ApartmentPropertiesGroupBox.Controls.Add(this.floorLabel);
            this.ApartmentPropertiesGroupBox.Controls.Add(this.apartmentLabel);
            this.ApartmentPropertiesGroupBox.Controls.Add(this.label9);
            this.ApartmentPropertiesGroupBox.Controls.Add(this.label2);
            this.ApartmentPropertiesGroupBox.Controls.Add(this.buildingLabel);
            this.ApartmentPropertiesGroupBox.Controls.Add(this.label50);
            resources.ApplyResources(this.ApartmentPropertiesGroupBox, "ApartmentPropertiesGroupBox");
            this.ApartmentPropertiesGroupBox.Name = "ApartmentPropertiesGroupBox";
            this.tableLayoutPanel2.SetRowSpan(this.ApartmentPropertiesGroupBox, 4);
            this.ApartmentPropertiesGroupBox.TabStop = false;
            // 
            // residentLastNameLabel
            // 
            resources.ApplyResources(this.residentLastNameLabel, "residentLastNameLabel");
            this.residentLastNameLabel.Name = "residentLastNameLabel";
            // 
            // residentLastNameTextBox
            // 
            resources.ApplyResources(this.residentLastNameTextBox, "residentLastNameTextBox");
            this.residentLastNameTextBox.Name = "residentLastNameTextBox";
            this.residentLastNameTextBox.TextChanged += new System.EventHandler(this.residentLastNameTextBox_TextChanged);
            this.residentLastNameTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.residentNameTextBox_KeyPress);
            // 
            // residentFirstNameTextBox
            // 
            resources.ApplyResources(this.residentFirstNameTextBox, "residentFirstNameTextBox");
            this.residentFirstNameTextBox.Name = "residentFirstNameTextBox";
            this.residentFirstNameTextBox.TextChanged += new System.EventHandler(this.residentFirstNameTextBox_TextChanged);
            this.residentFirstNameTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.residentNameTextBox_KeyPress);
            // 
            // residentNameLabel
            // 
            resources.ApplyResources(this.residentNameLabel, "residentNameLabel");
            this.residentNameLabel.Name = "residentNameLabel";
            // 
            // floorLabel
            // 
            resources.ApplyResources(this.floorLabel, "floorLabel");
            this.floorLabel.ForeColor = System.Drawing.Color.Blue;
            this.floorLabel.Name = "floorLabel";
            // 
            // apartmentLabel
            // 
            resources.ApplyResources(this.apartmentLabel, "apartmentLabel");
            this.apartmentLabel.ForeColor = System.Drawing.Color.Blue;
            this.apartmentLabel.Name = "apartmentLabel";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // buildingLabel
            // 
            resources.ApplyResources(this.buildingLabel, "buildingLabel");
            this.buildingLabel.ForeColor = System.Drawing.Color.Blue;
            this.buildingLabel.Name = "buildingLabel";
            // 
            // label50
            // 
            resources.ApplyResources(this.label50, "label50");
            this.label50.Name = "label50";
            // 
            // apartmentCamsLabel
            // 
            resources.ApplyResources(this.apartmentCamsLabel, "apartmentCamsLabel");
            this.apartmentCamsLabel.Name = "apartmentCamsLabel";
            // 
            // apartmentRelaysLabel
            // 
            resources.ApplyResources(this.apartmentRelaysLabel, "apartmentRelaysLabel");
            this.apartmentRelaysLabel.Name = "apartmentRelaysLabel";
            // 
            // auTabPage
            // 
            this.auTabPage.Controls.Add(this.tableLayoutPanel4);
            resources.ApplyResources(this.auTabPage, "auTabPage");
            this.auTabPage.Name = "auTabPage";
            this.auTabPage.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel4
            // 
            resources.ApplyResources(this.tableLayoutPanel4, "tableLayoutPanel4");
            this.tableLayoutPanel4.Controls.Add(this.groupBox6, 0, 0);
            this.tableLayoutPanel4.Controls.Add(this.MCPropertiesGroupBox, 1, 0);
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.auIpAddressControl);
            this.groupBox6.Controls.Add(this.label11);
            this.groupBox6.Controls.Add(this.auFWVersionLabel);
            this.groupBox6.Controls.Add(this.label10);
            this.groupBox6.Controls.Add(this.auSubnetMaskLabel);
            this.groupBox6.Controls.Add(this.auTypeLabel);
            this.groupBox6.Controls.Add(this.auMacLabel);
            this.groupBox6.Controls.Add(this.label12);
            this.groupBox6.Controls.Add(this.label13);
            this.groupBox6.Controls.Add(this.label15);
            resources.ApplyResources(this.groupBox6, "groupBox6");
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.TabStop = false;
            // 
            // auIpAddressControl
            // 
            this.auIpAddressControl.AllowInternalTab = false;
            this.auIpAddressControl.AutoHeight = true;
            this.auIpAddressControl.BackColor = System.Drawing.SystemColors.Window;
            this.auIpAddressControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.auIpAddressControl.Cursor = System.Windows.Forms.Cursors.IBeam;
            resources.ApplyResources(this.auIpAddressControl, "auIpAddressControl");
            this.auIpAddressControl.MinimumSize = new System.Drawing.Size(85, 20);
            this.auIpAddressControl.Name = "auIpAddressControl";
            this.auIpAddressControl.ReadOnly = false;
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // auFWVersionLabel
            // 
            resources.ApplyResources(this.auFWVersionLabel, "auFWVersionLabel");
            this.auFWVersionLabel.ForeColor = System.Drawing.Color.Blue;
            this.auFWVersionLabel.Name = "auFWVersionLabel";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // auSubnetMaskLabel
            // 
            resources.ApplyResources(this.auSubnetMaskLabel, "auSubnetMaskLabel");
            this.auSubnetMaskLabel.ForeColor = System.Drawing.Color.Blue;
            this.auSubnetMaskLabel.Name = "auSubnetMaskLabel";
            // 
            // auTypeLabel
            // 
            resources.ApplyResources(this.auTypeLabel, "auTypeLabel");
            this.auTypeLabel.ForeColor = System.Drawing.Color.Blue;
            this.auTypeLabel.Name = "auTypeLabel";
            // 
            // auMacLabel
            // 
            resources.ApplyResources(this.auMacLabel, "auMacLabel");
            this.auMacLabel.ForeColor = System.Drawing.Color.Blue;
            this.auMacLabel.Name = "auMacLabel";
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.Name = "label15";
            // 
            // MCPropertiesGroupBox
            // 
            this.MCPropertiesGroupBox.Controls.Add(this.label5);
            this.MCPropertiesGroupBox.Controls.Add(this.buttonSetGatewayIP);
            this.MCPropertiesGroupBox.Controls.Add(this.internetGatewayIPControl);
            resources.ApplyResources(this.MCPropertiesGroupBox, "MCPropertiesGroupBox");
            this.MCPropertiesGroupBox.Name = "MCPropertiesGroupBox";
            this.MCPropertiesGroupBox.TabStop = false;
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // buttonSetGatewayIP
            // 
            resources.ApplyResources(this.buttonSetGatewayIP, "buttonSetGatewayIP");
            this.buttonSetGatewayIP.Name = "buttonSetGatewayIP";
            this.buttonSetGatewayIP.UseVisualStyleBackColor = true;
            this.buttonSetGatewayIP.Click += new System.EventHandler(this.buttonSetGatewayIP_Click);
            // 
            // internetGatewayIPControl
            // 
            this.internetGatewayIPControl.AllowInternalTab = false;
            this.internetGatewayIPControl.AutoHeight = true;
            this.internetGatewayIPControl.BackColor = System.Drawing.SystemColors.Window;
            this.internetGatewayIPControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.internetGatewayIPControl.Cursor = System.Windows.Forms.Cursors.IBeam;
            resources.ApplyResources(this.internetGatewayIPControl, "internetGatewayIPControl");
            this.internetGatewayIPControl.MinimumSize = new System.Drawing.Size(85, 20);
            this.internetGatewayIPControl.Name = "internetGatewayIPControl";
            this.internetGatewayIPControl.ReadOnly = false;
            // 
            // camTabPage
            // 
            this.camTabPage.Controls.Add(this.cuProperties);
            resources.ApplyResources(this.camTabPage, "camTabPage");
            this.camTabPage.Name = "camTabPage";
            this.camTabPage.UseVisualStyleBackColor = true;
            // 
            // cuProperties
            // 
            this.cuProperties.Controls.Add(this.cuIPAddressControl);
            this.cuProperties.Controls.Add(this.label4);
            this.cuProperties.Controls.Add(this.setCuIPAddress);
            this.cuProperties.Controls.Add(this.cuFwVersionLabel);
            this.cuProperties.Controls.Add(this.cuFWVersion);
            this.cuProperties.Controls.Add(this.cuMacAddress);
            this.cuProperties.Controls.Add(this.label19);
            resources.ApplyResources(this.cuProperties, "cuProperties");
            this.cuProperties.Name = "cuProperties";
            this.cuProperties.TabStop = false;
            // 
            // cuIPAddressControl
            // 
            this.cuIPAddressControl.AllowInternalTab = false;
            resources.ApplyResources(this.cuIPAddressControl, "cuIPAddressControl");
            this.cuIPAddressControl.AutoHeight = true;
            this.cuIPAddressControl.BackColor = System.Drawing.SystemColors.Window;
            this.cuIPAddressControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.cuIPAddressControl.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.cuIPAddressControl.MinimumSize = new System.Drawing.Size(85, 20);
            this.cuIPAddressControl.Name = "cuIPAddressControl";
            this.cuIPAddressControl.ReadOnly = false;
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // setCuIPAddress
            // 
            resources.ApplyResources(this.setCuIPAddress, "setCuIPAddress");
            this.setCuIPAddress.Name = "setCuIPAddress";
            this.setCuIPAddress.UseVisualStyleBackColor = true;
            // 
            // cuFwVersionLabel
            // 
            resources.ApplyResources(this.cuFwVersionLabel, "cuFwVersionLabel");
            this.cuFwVersionLabel.ForeColor = System.Drawing.Color.Blue;
            this.cuFwVersionLabel.Name = "cuFwVersionLabel";
            // 
            // cuFWVersion
            // 
            resources.ApplyResources(this.cuFWVersion, "cuFWVersion");
            this.cuFWVersion.Name = "cuFWVersion";
            // 
            // cuMacAddress
            // 
            resources.ApplyResources(this.cuMacAddress, "cuMacAddress");
            this.cuMacAddress.ForeColor = System.Drawing.Color.Blue;
            this.cuMacAddress.Name = "cuMacAddress";
            // 
            // label19
            // 
            resources.ApplyResources(this.label19, "label19");
            this.label19.Name = "label19";
            // 
            // projectWebBrowser
            // 
            resources.ApplyResources(this.projectWebBrowser, "projectWebBrowser");
            this.projectWebBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.projectWebBrowser.Name = "projectWebBrowser";
            // 
            // MainForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.projectWebBrowser);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "MainForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainForm_FormClosed);
            this.buildingsTreeViewContextMenu.ResumeLayout(false);
            this.fduButtonContextMenu.ResumeLayout(false);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.apartmentEditContextMenu.ResumeLayout(false);
            this.apartmentItemContextMenu.ResumeLayout(false);
            this.unitContextMenu.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.configTabs.ResumeLayout(false);
            this.unitsTabPage.ResumeLayout(false);
            this.unitsTableLayoutPanel.ResumeLayout(false);
            this.unitsTableLayoutPanel.PerformLayout();
            this.fduButtonsTabPage.ResumeLayout(false);
            this.tableLayoutPanel3.ResumeLayout(false);
            this.FduProperties.ResumeLayout(false);
            this.FduProperties.PerformLayout();
            this.apartmentTabPage.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.ApartmentRelaysContextMenuStrip.ResumeLayout(false);
            this.ApartmentCameraContextMenuStrip.ResumeLayout(false);
            this.ApartmentPropertiesGroupBox.ResumeLayout(false);
            this.ApartmentPropertiesGroupBox.PerformLayout();
            this.auTabPage.ResumeLayout(false);
            this.tableLayoutPanel4.ResumeLayout(false);
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            this.MCPropertiesGroupBox.ResumeLayout(false);
            this.MCPropertiesGroupBox.PerformLayout();
            this.camTabPage.ResumeLayout(false);
            this.cuProperties.ResumeLayout(false);
            this.cuProperties.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
