namespace RensaTec
{
    partial class CMainPage
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CMainPage));
            System.Windows.Forms.TreeNode treeNode1 = new System.Windows.Forms.TreeNode("Home", 2, 2);
            System.Windows.Forms.TreeNode treeNode2 = new System.Windows.Forms.TreeNode("Backup Projects", 1, 6);
            System.Windows.Forms.TreeNode treeNode3 = new System.Windows.Forms.TreeNode("Restore", 4, 7);
            this.panel1 = new System.Windows.Forms.Panel();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.AddProjectTool = new System.Windows.Forms.ToolStripButton();
            this.RemoveProjectTool = new System.Windows.Forms.ToolStripButton();
            this.AddJobTool = new System.Windows.Forms.ToolStripButton();
            this.HelpTool = new System.Windows.Forms.ToolStripButton();
            this.ActivateLicenseTool = new System.Windows.Forms.ToolStripButton();
            this.GenerateLicenseTool = new System.Windows.Forms.ToolStripButton();
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.File = new System.Windows.Forms.ToolStripMenuItem();
            this.addProjectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addJobToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.View = new System.Windows.Forms.ToolStripMenuItem();
            this.statusBarToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.Tools = new System.Windows.Forms.ToolStripMenuItem();
            this.reportsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.logSettingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tempPathToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.Help = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.generateLicenseCodeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.activateLicenseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewLicenseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.visitSoftwareHomepageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.panelTool = new System.Windows.Forms.Panel();
            this.labelLicenseStatus = new System.Windows.Forms.Label();
            this.linkLabelVisitSoftwareHomePage = new System.Windows.Forms.LinkLabel();
            this.panel9 = new System.Windows.Forms.Panel();
            this.splitContainerMain = new System.Windows.Forms.SplitContainer();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel6 = new System.Windows.Forms.Panel();
            this.treeViewSideMenu = new System.Windows.Forms.TreeView();
            this.panel4 = new System.Windows.Forms.Panel();
            this.labelSizeMenu = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.m_panelMainContent = new System.Windows.Forms.Panel();
            this.panel5 = new System.Windows.Forms.Panel();
            this.labelMainSection = new System.Windows.Forms.Label();
            this.contextMenuStripProject = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.addJobToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.removeProjectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStripBackupProjects = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.addProjectToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.imageListCompanyIcon = new System.Windows.Forms.ImageList(this.components);
            this.RfTreeNodeImageList = new System.Windows.Forms.ImageList(this.components);
            this.KToolStripImageList = new System.Windows.Forms.ImageList(this.components);
            this.KMenuStripImageList = new System.Windows.Forms.ImageList(this.components);
            this.RMenuStripimageList = new System.Windows.Forms.ImageList(this.components);
            this.RtoolStripImageList = new System.Windows.Forms.ImageList(this.components);
            this.RContextMenustripImagelist = new System.Windows.Forms.ImageList(this.components);
            this.KContextMenuStripImagelist = new System.Windows.Forms.ImageList(this.components);
            this.panel1.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.menuStrip.SuspendLayout();
            this.panelTool.SuspendLayout();
            this.panel9.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerMain)).BeginInit();
            this.splitContainerMain.Panel1.SuspendLayout();
            this.splitContainerMain.Panel2.SuspendLayout();
            this.splitContainerMain.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel6.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel5.SuspendLayout();
            this.contextMenuStripProject.SuspendLayout();
            this.contextMenuStripBackupProjects.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.toolStrip);
            this.panel1.Controls.Add(this.menuStrip);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1455, 51);
            this.panel1.TabIndex = 0;
            // 
            // toolStrip
            // 
            this.toolStrip.AutoSize = false;
            this.toolStrip.BackColor = System.Drawing.Color.White;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.AddProjectTool,
            this.RemoveProjectTool,
            this.AddJobTool,
            this.HelpTool,
            this.ActivateLicenseTool,
            this.GenerateLicenseTool});
            this.toolStrip.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.toolStrip.Location = new System.Drawing.Point(0, 24);
            this.toolStrip.MaximumSize = new System.Drawing.Size(0, 25);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size(1455, 25);
            this.toolStrip.Stretch = true;
            this.toolStrip.TabIndex = 1;
            this.toolStrip.Text = "toolStrip1";
            // 
            // AddProjectTool
            // 
            this.AddProjectTool.Image = ((System.Drawing.Image)(resources.GetObject("AddProjectTool.Image")));
            this.AddProjectTool.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.AddProjectTool.Name = "AddProjectTool";
            this.AddProjectTool.Size = new System.Drawing.Size(89, 22);
            this.AddProjectTool.Text = "Add Project";
            this.AddProjectTool.TextDirection = System.Windows.Forms.ToolStripTextDirection.Horizontal;
            this.AddProjectTool.Click += new System.EventHandler(this.AddProjectTool_Click);
            // 
            // RemoveProjectTool
            // 
            this.RemoveProjectTool.Image = ((System.Drawing.Image)(resources.GetObject("RemoveProjectTool.Image")));
            this.RemoveProjectTool.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.RemoveProjectTool.Name = "RemoveProjectTool";
            this.RemoveProjectTool.Size = new System.Drawing.Size(110, 22);
            this.RemoveProjectTool.Text = "Remove Project";
            this.RemoveProjectTool.Click += new System.EventHandler(this.RemoveProjectTool_Click);
            // 
            // AddJobTool
            // 
            this.AddJobTool.Image = ((System.Drawing.Image)(resources.GetObject("AddJobTool.Image")));
            this.AddJobTool.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.AddJobTool.Name = "AddJobTool";
            this.AddJobTool.Size = new System.Drawing.Size(70, 22);
            this.AddJobTool.Text = "Add Job";
            this.AddJobTool.Click += new System.EventHandler(this.AddJobTool_Click);
            // 
            // HelpTool
            // 
            this.HelpTool.Image = ((System.Drawing.Image)(resources.GetObject("HelpTool.Image")));
            this.HelpTool.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.HelpTool.Name = "HelpTool";
            this.HelpTool.Size = new System.Drawing.Size(52, 22);
            this.HelpTool.Text = "Help";
            this.HelpTool.Click += new System.EventHandler(this.HelpTool_Click);
            // 
            // ActivateLicenseTool
            // 
            this.ActivateLicenseTool.Image = ((System.Drawing.Image)(resources.GetObject("ActivateLicenseTool.Image")));
            this.ActivateLicenseTool.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ActivateLicenseTool.Name = "ActivateLicenseTool";
            this.ActivateLicenseTool.Size = new System.Drawing.Size(121, 22);
            this.ActivateLicenseTool.Text = "Activate License...";
            this.ActivateLicenseTool.Click += new System.EventHandler(this.ActivateLicenseTool_Click);
            // 
            // GenerateLicenseTool
            // 
            this.GenerateLicenseTool.Image = ((System.Drawing.Image)(resources.GetObject("GenerateLicenseTool.Image")));
            this.GenerateLicenseTool.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.GenerateLicenseTool.Name = "GenerateLicenseTool";
            this.GenerateLicenseTool.Size = new System.Drawing.Size(156, 22);
            this.GenerateLicenseTool.Text = "Generate License Code...";
            this.GenerateLicenseTool.Click += new System.EventHandler(this.GenerateLicenseTool_Click);
            // 
            // menuStrip
            // 
            this.menuStrip.AutoSize = false;
            this.menuStrip.BackColor = System.Drawing.SystemColors.Menu;
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.File,
            this.View,
            this.Tools,
            this.Help});
            this.menuStrip.Location = new System.Drawing.Point(0, 0);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Size = new System.Drawing.Size(1455, 24);
            this.menuStrip.TabIndex = 0;
            this.menuStrip.Text = "menuStrip1";
            // 
            // File
            // 
            this.File.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addProjectToolStripMenuItem,
            this.addJobToolStripMenuItem,
            this.exitToolStripMenuItem});
            this.File.Name = "File";
            this.File.Size = new System.Drawing.Size(37, 20);
            this.File.Text = "File";
            // 
            // addProjectToolStripMenuItem
            // 
            this.addProjectToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("addProjectToolStripMenuItem.Image")));
            this.addProjectToolStripMenuItem.Name = "addProjectToolStripMenuItem";
            this.addProjectToolStripMenuItem.Size = new System.Drawing.Size(136, 22);
            this.addProjectToolStripMenuItem.Text = "Add Project";
            this.addProjectToolStripMenuItem.Click += new System.EventHandler(this.addProjectToolStripMenuItem_Click);
            // 
            // addJobToolStripMenuItem
            // 
            this.addJobToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("addJobToolStripMenuItem.Image")));
            this.addJobToolStripMenuItem.Name = "addJobToolStripMenuItem";
            this.addJobToolStripMenuItem.Size = new System.Drawing.Size(136, 22);
            this.addJobToolStripMenuItem.Text = "Add Job";
            this.addJobToolStripMenuItem.Click += new System.EventHandler(this.addJobToolStripMenuItem_Click);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("exitToolStripMenuItem.Image")));
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(136, 22);
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // View
            // 
            this.View.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusBarToolStripMenuItem});
            this.View.Name = "View";
            this.View.Size = new System.Drawing.Size(44, 20);
            this.View.Text = "View";
            // 
            // statusBarToolStripMenuItem
            // 
            this.statusBarToolStripMenuItem.Image = global::RensaTec.Properties.Resources.tick;
            this.statusBarToolStripMenuItem.Name = "statusBarToolStripMenuItem";
            this.statusBarToolStripMenuItem.Size = new System.Drawing.Size(126, 22);
            this.statusBarToolStripMenuItem.Text = "Status Bar";
            this.statusBarToolStripMenuItem.Click += new System.EventHandler(this.statusBarToolStripMenuItem_Click);
            // 
            // Tools
            // 
            this.Tools.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.reportsToolStripMenuItem,
            this.logSettingsToolStripMenuItem,
            this.tempPathToolStripMenuItem});
            this.Tools.Name = "Tools";
            this.Tools.Size = new System.Drawing.Size(46, 20);
            this.Tools.Text = "Tools";
            // 
            // reportsToolStripMenuItem
            // 
            this.reportsToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("reportsToolStripMenuItem.Image")));
            this.reportsToolStripMenuItem.Name = "reportsToolStripMenuItem";
            this.reportsToolStripMenuItem.Size = new System.Drawing.Size(139, 22);
            this.reportsToolStripMenuItem.Text = "Reports";
            this.reportsToolStripMenuItem.Click += new System.EventHandler(this.reportsToolStripMenuItem_Click);
            // 
            // logSettingsToolStripMenuItem
            // 
            this.logSettingsToolStripMenuItem.Image = global::RensaTec.Properties.Resources.tick;
            this.logSettingsToolStripMenuItem.Name = "logSettingsToolStripMenuItem";
            this.logSettingsToolStripMenuItem.Size = new System.Drawing.Size(139, 22);
            this.logSettingsToolStripMenuItem.Text = "Log Settings";
            this.logSettingsToolStripMenuItem.Click += new System.EventHandler(this.logSettingsToolStripMenuItem_Click);
            // 
            // tempPathToolStripMenuItem
            // 
            this.tempPathToolStripMenuItem.Image = global::RensaTec.Properties.Resources.folder_icon;
            this.tempPathToolStripMenuItem.Name = "tempPathToolStripMenuItem";
            this.tempPathToolStripMenuItem.Size = new System.Drawing.Size(139, 22);
            this.tempPathToolStripMenuItem.Text = "Temp Path";
            this.tempPathToolStripMenuItem.Click += new System.EventHandler(this.tempPathToolStripMenuItem_Click);
            // 
            // Help
            // 
            this.Help.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.helpToolStripMenuItem,
            this.generateLicenseCodeToolStripMenuItem,
            this.activateLicenseToolStripMenuItem,
            this.viewLicenseToolStripMenuItem,
            this.visitSoftwareHomepageToolStripMenuItem,
            this.aboutToolStripMenuItem});
            this.Help.Name = "Help";
            this.Help.Size = new System.Drawing.Size(44, 20);
            this.Help.Text = "Help";
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("helpToolStripMenuItem.Image")));
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(248, 22);
            this.helpToolStripMenuItem.Text = "Help";
            this.helpToolStripMenuItem.Click += new System.EventHandler(this.helpToolStripMenuItem_Click);
            // 
            // generateLicenseCodeToolStripMenuItem
            // 
            this.generateLicenseCodeToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("generateLicenseCodeToolStripMenuItem.Image")));
            this.generateLicenseCodeToolStripMenuItem.Name = "generateLicenseCodeToolStripMenuItem";
            this.generateLicenseCodeToolStripMenuItem.Size = new System.Drawing.Size(248, 22);
            this.generateLicenseCodeToolStripMenuItem.Text = "Generate License Code";
            this.generateLicenseCodeToolStripMenuItem.Click += new System.EventHandler(this.generateLicenseCodeToolStripMenuItem_Click);
            // 
            // activateLicenseToolStripMenuItem
            // 
            this.activateLicenseToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("activateLicenseToolStripMenuItem.Image")));
            this.activateLicenseToolStripMenuItem.Name = "activateLicenseToolStripMenuItem";
            this.activateLicenseToolStripMenuItem.Size = new System.Drawing.Size(248, 22);
            this.activateLicenseToolStripMenuItem.Text = "Activate License";
            this.activateLicenseToolStripMenuItem.Click += new System.EventHandler(this.activateLicenseToolStripMenuItem_Click);
            // 
            // viewLicenseToolStripMenuItem
            // 
            this.viewLicenseToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("viewLicenseToolStripMenuItem.Image")));
            this.viewLicenseToolStripMenuItem.Name = "viewLicenseToolStripMenuItem";
            this.viewLicenseToolStripMenuItem.Size = new System.Drawing.Size(248, 22);
            this.viewLicenseToolStripMenuItem.Text = "View License Details";
            this.viewLicenseToolStripMenuItem.Click += new System.EventHandler(this.viewLicenseToolStripMenuItem_Click);
            // 
            // visitSoftwareHomepageToolStripMenuItem
            // 
            this.visitSoftwareHomepageToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("visitSoftwareHomepageToolStripMenuItem.Image")));
            this.visitSoftwareHomepageToolStripMenuItem.Name = "visitSoftwareHomepageToolStripMenuItem";
            this.visitSoftwareHomepageToolStripMenuItem.Size = new System.Drawing.Size(248, 22);
            this.visitSoftwareHomepageToolStripMenuItem.Text = "Visit Software Home Page";
            this.visitSoftwareHomepageToolStripMenuItem.Click += new System.EventHandler(this.visitSoftwareHomepagesToolStripMenuItem_Click);
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("aboutToolStripMenuItem.Image")));
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(248, 22);
            this.aboutToolStripMenuItem.Text = "About TalneVo";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "project.png");
            this.imageList.Images.SetKeyName(1, "backup.png");
            this.imageList.Images.SetKeyName(2, "obveza-favicon.png");
            this.imageList.Images.SetKeyName(3, "tick.png");
            this.imageList.Images.SetKeyName(4, "restore.png");
            this.imageList.Images.SetKeyName(5, "project-white.png");
            this.imageList.Images.SetKeyName(6, "backup-white.png");
            this.imageList.Images.SetKeyName(7, "restore-white.png");
            // 
            // panelTool
            // 
            this.panelTool.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(42)))), ((int)(((byte)(128)))), ((int)(((byte)(185)))));
            this.panelTool.Controls.Add(this.labelLicenseStatus);
            this.panelTool.Controls.Add(this.linkLabelVisitSoftwareHomePage);
            this.panelTool.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelTool.Location = new System.Drawing.Point(0, 793);
            this.panelTool.Name = "panelTool";
            this.panelTool.Size = new System.Drawing.Size(1455, 20);
            this.panelTool.TabIndex = 1;
            // 
            // labelLicenseStatus
            // 
            this.labelLicenseStatus.AutoSize = true;
            this.labelLicenseStatus.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.labelLicenseStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelLicenseStatus.ForeColor = System.Drawing.Color.White;
            this.labelLicenseStatus.Location = new System.Drawing.Point(217, 4);
            this.labelLicenseStatus.Name = "labelLicenseStatus";
            this.labelLicenseStatus.Size = new System.Drawing.Size(74, 13);
            this.labelLicenseStatus.TabIndex = 1;
            this.labelLicenseStatus.Text = "LicenseStatus";
            // 
            // linkLabelVisitSoftwareHomePage
            // 
            this.linkLabelVisitSoftwareHomePage.AutoSize = true;
            this.linkLabelVisitSoftwareHomePage.LinkColor = System.Drawing.Color.White;
            this.linkLabelVisitSoftwareHomePage.Location = new System.Drawing.Point(7, 4);
            this.linkLabelVisitSoftwareHomePage.Name = "linkLabelVisitSoftwareHomePage";
            this.linkLabelVisitSoftwareHomePage.Size = new System.Drawing.Size(130, 13);
            this.linkLabelVisitSoftwareHomePage.TabIndex = 0;
            this.linkLabelVisitSoftwareHomePage.TabStop = true;
            this.linkLabelVisitSoftwareHomePage.Text = "Visit Software Home Page";
            this.linkLabelVisitSoftwareHomePage.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelVisitSoftwareHomePage_LinkClicked);
            // 
            // panel9
            // 
            this.panel9.BackColor = System.Drawing.Color.White;
            this.panel9.Controls.Add(this.splitContainerMain);
            this.panel9.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel9.Location = new System.Drawing.Point(0, 51);
            this.panel9.Name = "panel9";
            this.panel9.Size = new System.Drawing.Size(1455, 742);
            this.panel9.TabIndex = 2;
            // 
            // splitContainerMain
            // 
            this.splitContainerMain.BackColor = System.Drawing.Color.White;
            this.splitContainerMain.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.splitContainerMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerMain.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainerMain.Location = new System.Drawing.Point(0, 0);
            this.splitContainerMain.Name = "splitContainerMain";
            // 
            // splitContainerMain.Panel1
            // 
            this.splitContainerMain.Panel1.BackColor = System.Drawing.Color.White;
            this.splitContainerMain.Panel1.Controls.Add(this.panel2);
            // 
            // splitContainerMain.Panel2
            // 
            this.splitContainerMain.Panel2.Controls.Add(this.panel3);
            this.splitContainerMain.Size = new System.Drawing.Size(1455, 742);
            this.splitContainerMain.SplitterDistance = 207;
            this.splitContainerMain.TabIndex = 0;
            // 
            // panel2
            // 
            this.panel2.AutoSize = true;
            this.panel2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panel2.Controls.Add(this.panel6);
            this.panel2.Controls.Add(this.panel4);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.MinimumSize = new System.Drawing.Size(220, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(220, 740);
            this.panel2.TabIndex = 3;
            // 
            // panel6
            // 
            this.panel6.Controls.Add(this.treeViewSideMenu);
            this.panel6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel6.Location = new System.Drawing.Point(0, 26);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(220, 714);
            this.panel6.TabIndex = 1;
            // 
            // treeViewSideMenu
            // 
            this.treeViewSideMenu.BackColor = System.Drawing.Color.White;
            this.treeViewSideMenu.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeViewSideMenu.FullRowSelect = true;
            this.treeViewSideMenu.HideSelection = false;
            this.treeViewSideMenu.ImageIndex = 0;
            this.treeViewSideMenu.ImageList = this.imageList;
            this.treeViewSideMenu.Indent = 19;
            this.treeViewSideMenu.ItemHeight = 30;
            this.treeViewSideMenu.Location = new System.Drawing.Point(0, 0);
            this.treeViewSideMenu.Name = "treeViewSideMenu";
            treeNode1.ImageIndex = 2;
            treeNode1.Name = "NodeHome";
            treeNode1.SelectedImageIndex = 2;
            treeNode1.Text = "Home";
            treeNode2.ImageIndex = 1;
            treeNode2.Name = "NodeBackupProjects";
            treeNode2.SelectedImageIndex = 6;
            treeNode2.Text = "Backup Projects";
            treeNode3.ImageIndex = 4;
            treeNode3.Name = "NodeRestore";
            treeNode3.SelectedImageIndex = 7;
            treeNode3.Text = "Restore";
            this.treeViewSideMenu.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode1,
            treeNode2,
            treeNode3});
            this.treeViewSideMenu.SelectedImageIndex = 0;
            this.treeViewSideMenu.ShowLines = false;
            this.treeViewSideMenu.ShowPlusMinus = false;
            this.treeViewSideMenu.ShowRootLines = false;
            this.treeViewSideMenu.Size = new System.Drawing.Size(220, 714);
            this.treeViewSideMenu.TabIndex = 3;
            this.treeViewSideMenu.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewSideMenu_AfterSelect);
            this.treeViewSideMenu.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeViewSideMenu_NodeMouseClick);
            this.treeViewSideMenu.GotFocus += new System.EventHandler(this.treeViewSideMenu_GotFocus);
            this.treeViewSideMenu.LostFocus += new System.EventHandler(this.treeViewSideMenu_LostFocus);
            // 
            // panel4
            // 
            this.panel4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(42)))), ((int)(((byte)(128)))), ((int)(((byte)(185)))));
            this.panel4.Controls.Add(this.labelSizeMenu);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel4.Location = new System.Drawing.Point(0, 0);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(220, 26);
            this.panel4.TabIndex = 0;
            // 
            // labelSizeMenu
            // 
            this.labelSizeMenu.AutoSize = true;
            this.labelSizeMenu.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelSizeMenu.ForeColor = System.Drawing.Color.White;
            this.labelSizeMenu.Location = new System.Drawing.Point(3, 3);
            this.labelSizeMenu.Name = "labelSizeMenu";
            this.labelSizeMenu.Size = new System.Drawing.Size(172, 17);
            this.labelSizeMenu.TabIndex = 2;
            this.labelSizeMenu.Text = "TalneVo";
            // 
            // panel3
            // 
            this.panel3.AutoSize = true;
            this.panel3.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panel3.Controls.Add(this.m_panelMainContent);
            this.panel3.Controls.Add(this.panel5);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.MinimumSize = new System.Drawing.Size(720, 500);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(1242, 740);
            this.panel3.TabIndex = 4;
            // 
            // m_panelMainContent
            // 
            this.m_panelMainContent.BackColor = System.Drawing.Color.White;
            this.m_panelMainContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_panelMainContent.Location = new System.Drawing.Point(0, 26);
            this.m_panelMainContent.Name = "m_panelMainContent";
            this.m_panelMainContent.Padding = new System.Windows.Forms.Padding(8, 4, 8, 8);
            this.m_panelMainContent.Size = new System.Drawing.Size(1242, 714);
            this.m_panelMainContent.TabIndex = 5;
            // 
            // panel5
            // 
            this.panel5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(42)))), ((int)(((byte)(128)))), ((int)(((byte)(185)))));
            this.panel5.Controls.Add(this.labelMainSection);
            this.panel5.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel5.Location = new System.Drawing.Point(0, 0);
            this.panel5.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(1242, 26);
            this.panel5.TabIndex = 1;
            // 
            // labelMainSection
            // 
            this.labelMainSection.AutoSize = true;
            this.labelMainSection.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelMainSection.ForeColor = System.Drawing.Color.White;
            this.labelMainSection.Location = new System.Drawing.Point(5, 3);
            this.labelMainSection.Name = "labelMainSection";
            this.labelMainSection.Size = new System.Drawing.Size(60, 17);
            this.labelMainSection.TabIndex = 4;
            this.labelMainSection.Text = "Platform";
            // 
            // contextMenuStripProject
            // 
            this.contextMenuStripProject.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addJobToolStripMenuItem1,
            this.removeProjectToolStripMenuItem});
            this.contextMenuStripProject.Name = "contextMenuStripProject";
            this.contextMenuStripProject.Size = new System.Drawing.Size(158, 48);
            // 
            // addJobToolStripMenuItem1
            // 
            this.addJobToolStripMenuItem1.Image = ((System.Drawing.Image)(resources.GetObject("addJobToolStripMenuItem1.Image")));
            this.addJobToolStripMenuItem1.Name = "addJobToolStripMenuItem1";
            this.addJobToolStripMenuItem1.Size = new System.Drawing.Size(157, 22);
            this.addJobToolStripMenuItem1.Text = "Add Job";
            this.addJobToolStripMenuItem1.Click += new System.EventHandler(this.addJobToolStripMenuItem1_Click);
            // 
            // removeProjectToolStripMenuItem
            // 
            this.removeProjectToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("removeProjectToolStripMenuItem.Image")));
            this.removeProjectToolStripMenuItem.Name = "removeProjectToolStripMenuItem";
            this.removeProjectToolStripMenuItem.Size = new System.Drawing.Size(157, 22);
            this.removeProjectToolStripMenuItem.Text = "Remove Project";
            this.removeProjectToolStripMenuItem.Click += new System.EventHandler(this.removeProjectToolStripMenuItem_Click_1);
            // 
            // contextMenuStripBackupProjects
            // 
            this.contextMenuStripBackupProjects.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addProjectToolStripMenuItem1});
            this.contextMenuStripBackupProjects.Name = "contextMenuStripBackupProjects";
            this.contextMenuStripBackupProjects.Size = new System.Drawing.Size(137, 26);
            // 
            // addProjectToolStripMenuItem1
            // 
            this.addProjectToolStripMenuItem1.Image = ((System.Drawing.Image)(resources.GetObject("addProjectToolStripMenuItem1.Image")));
            this.addProjectToolStripMenuItem1.Name = "addProjectToolStripMenuItem1";
            this.addProjectToolStripMenuItem1.Size = new System.Drawing.Size(136, 22);
            this.addProjectToolStripMenuItem1.Text = "Add Project";
            this.addProjectToolStripMenuItem1.Click += new System.EventHandler(this.addProjectToolStripMenuItem1_Click);
            // 
            // imageListCompanyIcon
            // 
            this.imageListCompanyIcon.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListCompanyIcon.ImageStream")));
            this.imageListCompanyIcon.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListCompanyIcon.Images.SetKeyName(0, "Kernel-favicon.ico");
            this.imageListCompanyIcon.Images.SetKeyName(1, "obveza-favicon-48x48.ico");
            // 
            // RfTreeNodeImageList
            // 
            this.RfTreeNodeImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("RfTreeNodeImageList.ImageStream")));
            this.RfTreeNodeImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.RfTreeNodeImageList.Images.SetKeyName(0, "project.png");
            this.RfTreeNodeImageList.Images.SetKeyName(1, "backup.png");
            this.RfTreeNodeImageList.Images.SetKeyName(2, "obveza-favicon.png");
            this.RfTreeNodeImageList.Images.SetKeyName(3, "tick.png");
            this.RfTreeNodeImageList.Images.SetKeyName(4, "restore.png");
            this.RfTreeNodeImageList.Images.SetKeyName(5, "project-white.png");
            this.RfTreeNodeImageList.Images.SetKeyName(6, "backup-white.png");
            this.RfTreeNodeImageList.Images.SetKeyName(7, "restore-white.png");
            // 
            // KToolStripImageList
            // 
            this.KToolStripImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("KToolStripImageList.ImageStream")));
            this.KToolStripImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.KToolStripImageList.Images.SetKeyName(0, "Kadd-project.png");
            this.KToolStripImageList.Images.SetKeyName(1, "Kremove-project.png");
            this.KToolStripImageList.Images.SetKeyName(2, "Kadd-job.png");
            this.KToolStripImageList.Images.SetKeyName(3, "Khelp.png");
            this.KToolStripImageList.Images.SetKeyName(4, "Kactivate-license.png");
            this.KToolStripImageList.Images.SetKeyName(5, "Kgenerate-license.png");
            // 
            // KMenuStripImageList
            // 
            this.KMenuStripImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("KMenuStripImageList.ImageStream")));
            this.KMenuStripImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.KMenuStripImageList.Images.SetKeyName(0, "add-project.png");
            this.KMenuStripImageList.Images.SetKeyName(1, "add-job.png");
            this.KMenuStripImageList.Images.SetKeyName(2, "exit.png");
            this.KMenuStripImageList.Images.SetKeyName(3, "tick.png");
            this.KMenuStripImageList.Images.SetKeyName(4, "report.png");
            this.KMenuStripImageList.Images.SetKeyName(5, "help.png");
            this.KMenuStripImageList.Images.SetKeyName(6, "generate-license.png");
            this.KMenuStripImageList.Images.SetKeyName(7, "activate-license.png");
            this.KMenuStripImageList.Images.SetKeyName(8, "view-license.png");
            this.KMenuStripImageList.Images.SetKeyName(9, "home.png");
            this.KMenuStripImageList.Images.SetKeyName(10, "about.png");
            // 
            // RMenuStripimageList
            // 
            this.RMenuStripimageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("RMenuStripimageList.ImageStream")));
            this.RMenuStripimageList.TransparentColor = System.Drawing.Color.Transparent;
            this.RMenuStripimageList.Images.SetKeyName(0, "add-project.png");
            this.RMenuStripimageList.Images.SetKeyName(1, "add-job.png");
            this.RMenuStripimageList.Images.SetKeyName(2, "exit.png");
            this.RMenuStripimageList.Images.SetKeyName(3, "tick.png");
            this.RMenuStripimageList.Images.SetKeyName(4, "report.png");
            this.RMenuStripimageList.Images.SetKeyName(5, "help.png");
            this.RMenuStripimageList.Images.SetKeyName(6, "generate-license.png");
            this.RMenuStripimageList.Images.SetKeyName(7, "activate-license.png");
            this.RMenuStripimageList.Images.SetKeyName(8, "view-license.png");
            this.RMenuStripimageList.Images.SetKeyName(9, "home.png");
            this.RMenuStripimageList.Images.SetKeyName(10, "about.png");
            // 
            // RtoolStripImageList
            // 
            this.RtoolStripImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("RtoolStripImageList.ImageStream")));
            this.RtoolStripImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.RtoolStripImageList.Images.SetKeyName(0, "add-project.png");
            this.RtoolStripImageList.Images.SetKeyName(1, "remove-project.png");
            this.RtoolStripImageList.Images.SetKeyName(2, "add-job.png");
            this.RtoolStripImageList.Images.SetKeyName(3, "help.png");
            this.RtoolStripImageList.Images.SetKeyName(4, "activate-license.png");
            this.RtoolStripImageList.Images.SetKeyName(5, "generate-license.png");
            // 
            // RContextMenustripImagelist
            // 
            this.RContextMenustripImagelist.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("RContextMenustripImagelist.ImageStream")));
            this.RContextMenustripImagelist.TransparentColor = System.Drawing.Color.Transparent;
            this.RContextMenustripImagelist.Images.SetKeyName(0, "add-project.png");
            this.RContextMenustripImagelist.Images.SetKeyName(1, "add-job.png");
            this.RContextMenustripImagelist.Images.SetKeyName(2, "remove-project.png");
            // 
            // KContextMenuStripImagelist
            // 
            this.KContextMenuStripImagelist.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("KContextMenuStripImagelist.ImageStream")));
            this.KContextMenuStripImagelist.TransparentColor = System.Drawing.Color.Transparent;
            this.KContextMenuStripImagelist.Images.SetKeyName(0, "add-project.png");
            this.KContextMenuStripImagelist.Images.SetKeyName(1, "add-job.png");
            this.KContextMenuStripImagelist.Images.SetKeyName(2, "remove-project.png");
            // 
            // CMainPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1455, 813);
            this.Controls.Add(this.panel9);
            this.Controls.Add(this.panelTool);
            this.Controls.Add(this.panel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "CMainPage";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "TalneVo";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CMainPage_FormClosing);
            this.panel1.ResumeLayout(false);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.panelTool.ResumeLayout(false);
            this.panelTool.PerformLayout();
            this.panel9.ResumeLayout(false);
            this.splitContainerMain.Panel1.ResumeLayout(false);
            this.splitContainerMain.Panel1.PerformLayout();
            this.splitContainerMain.Panel2.ResumeLayout(false);
            this.splitContainerMain.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerMain)).EndInit();
            this.splitContainerMain.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel6.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel5.ResumeLayout(false);
            this.panel5.PerformLayout();
            this.contextMenuStripProject.ResumeLayout(false);
            this.contextMenuStripBackupProjects.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.MenuStrip menuStrip;
        private System.Windows.Forms.ToolStripMenuItem File;
        private System.Windows.Forms.ToolStripMenuItem View;
        private System.Windows.Forms.ToolStripMenuItem Tools;
        private System.Windows.Forms.ToolStripMenuItem Help;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripButton AddProjectTool;
        private System.Windows.Forms.ToolStripButton RemoveProjectTool;
        private System.Windows.Forms.ToolStripButton HelpTool;
        private System.Windows.Forms.ToolStripButton ActivateLicenseTool;
        private System.Windows.Forms.ToolStripButton GenerateLicenseTool;
        private System.Windows.Forms.Panel panelTool;
        private System.Windows.Forms.Panel panel9;
        private System.Windows.Forms.LinkLabel linkLabelVisitSoftwareHomePage;
        private System.Windows.Forms.ToolStripButton AddJobTool;
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.SplitContainer splitContainerMain;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.TreeView treeViewSideMenu;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Label labelSizeMenu;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel m_panelMainContent;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Label labelMainSection;
        private System.Windows.Forms.ToolStripMenuItem addProjectToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem addJobToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem statusBarToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem reportsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem logSettingsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem visitSoftwareHomepageToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem viewLicenseToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem generateLicenseCodeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem activateLicenseToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripProject;
        private System.Windows.Forms.ToolStripMenuItem addJobToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem removeProjectToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripBackupProjects;
        private System.Windows.Forms.ToolStripMenuItem addProjectToolStripMenuItem1;
        private System.Windows.Forms.ImageList imageListCompanyIcon;
        private System.Windows.Forms.Label labelLicenseStatus;
        private System.Windows.Forms.ImageList RfTreeNodeImageList;
        private System.Windows.Forms.ImageList KToolStripImageList;
        private System.Windows.Forms.ImageList KMenuStripImageList;
        private System.Windows.Forms.ImageList RMenuStripimageList;
        private System.Windows.Forms.ImageList RtoolStripImageList;
        private System.Windows.Forms.ImageList RContextMenustripImagelist;
        private System.Windows.Forms.ImageList KContextMenuStripImagelist;
        private System.Windows.Forms.ToolStripMenuItem tempPathToolStripMenuItem;
    }
}
