namespace LedControlSystem
{
    partial class formGPRSAdmin
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.设备管理ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.adminGetDeviceListToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.bindDeviceToUserMenuToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.unbindToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.Send_ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.用户管理ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.createUserToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editUserToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteUserToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.refreshUserListToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.bindDeviceToUserToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.adminUserToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.管理员ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newAdminToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editAdminToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.refreshListToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.工具ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.changeMyOwnPasswordToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tab_Device = new System.Windows.Forms.TabControl();
            this.tab_Devices = new System.Windows.Forms.TabPage();
            this.dataGridView_Device = new System.Windows.Forms.DataGridView();
            this.col_Key = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_ID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_PhoneNumber = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_IP = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_Online = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_Description = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_Width = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_Height = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_Model = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_Version = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_Routing = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tab_User = new System.Windows.Forms.TabPage();
            this.dataGridView_User = new System.Windows.Forms.DataGridView();
            this.col_UserID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_UserName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_Password = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_CreateAt = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_UpdatedAt = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tab_Admin = new System.Windows.Forms.TabPage();
            this.dataGridView_Admin = new System.Windows.Forms.DataGridView();
            this.col_AdminID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_AdminName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_AdminPhoneNumber = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_AdminEmail = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_AdminAddress = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_AdminCreateAt = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_AdminUpdateAt = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.label6 = new System.Windows.Forms.Label();
            this.comboBox_DeviceModel = new System.Windows.Forms.ComboBox();
            this.button2 = new System.Windows.Forms.Button();
            this.button_SaveToTxt = new System.Windows.Forms.Button();
            this.richTextBox1 = new System.Windows.Forms.RichTextBox();
            this.textBox_UserID = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.textBox_DeviceID = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.button4_Print = new System.Windows.Forms.Button();
            this.button_BindDevice = new System.Windows.Forms.Button();
            this.button2_NewUser = new System.Windows.Forms.Button();
            this.textBox_NewUserPassword = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.textBox_NewUserName = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.textBox_DeviceCode = new System.Windows.Forms.TextBox();
            this.button_ImportDevice = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.menuStrip1.SuspendLayout();
            this.tab_Device.SuspendLayout();
            this.tab_Devices.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_Device)).BeginInit();
            this.tab_User.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_User)).BeginInit();
            this.tab_Admin.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_Admin)).BeginInit();
            this.tabPage1.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.设备管理ToolStripMenuItem,
            this.用户管理ToolStripMenuItem,
            this.管理员ToolStripMenuItem,
            this.工具ToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(942, 25);
            this.menuStrip1.TabIndex = 1;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // 设备管理ToolStripMenuItem
            // 
            this.设备管理ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.adminGetDeviceListToolStripMenuItem,
            this.bindDeviceToUserMenuToolStripMenuItem,
            this.unbindToolStripMenuItem,
            this.Send_ToolStripMenuItem});
            this.设备管理ToolStripMenuItem.Name = "设备管理ToolStripMenuItem";
            this.设备管理ToolStripMenuItem.Size = new System.Drawing.Size(68, 21);
            this.设备管理ToolStripMenuItem.Text = "设备管理";
            // 
            // adminGetDeviceListToolStripMenuItem
            // 
            this.adminGetDeviceListToolStripMenuItem.Name = "adminGetDeviceListToolStripMenuItem";
            this.adminGetDeviceListToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
            this.adminGetDeviceListToolStripMenuItem.Text = "获取设备列表";
            this.adminGetDeviceListToolStripMenuItem.Click += new System.EventHandler(this.adminGetDeviceListToolStripMenuItem_Click);
            // 
            // bindDeviceToUserMenuToolStripMenuItem
            // 
            this.bindDeviceToUserMenuToolStripMenuItem.Name = "bindDeviceToUserMenuToolStripMenuItem";
            this.bindDeviceToUserMenuToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
            this.bindDeviceToUserMenuToolStripMenuItem.Text = "绑定设备到用户";
            this.bindDeviceToUserMenuToolStripMenuItem.Click += new System.EventHandler(this.bindDeviceToUserMenuToolStripMenuItem_Click);
            // 
            // unbindToolStripMenuItem
            // 
            this.unbindToolStripMenuItem.Name = "unbindToolStripMenuItem";
            this.unbindToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
            this.unbindToolStripMenuItem.Text = "解除用户和设备的绑定";
            this.unbindToolStripMenuItem.Click += new System.EventHandler(this.unbindToolStripMenuItem_Click);
            // 
            // Send_ToolStripMenuItem
            // 
            this.Send_ToolStripMenuItem.Name = "Send_ToolStripMenuItem";
            this.Send_ToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
            this.Send_ToolStripMenuItem.Text = "发送";
            this.Send_ToolStripMenuItem.Click += new System.EventHandler(this.Send_ToolStripMenuItem_Click);
            // 
            // 用户管理ToolStripMenuItem
            // 
            this.用户管理ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.createUserToolStripMenuItem,
            this.editUserToolStripMenuItem,
            this.deleteUserToolStripMenuItem,
            this.toolStripSeparator2,
            this.refreshUserListToolStripMenuItem,
            this.bindDeviceToUserToolStripMenuItem,
            this.adminUserToolStripMenuItem});
            this.用户管理ToolStripMenuItem.Name = "用户管理ToolStripMenuItem";
            this.用户管理ToolStripMenuItem.Size = new System.Drawing.Size(68, 21);
            this.用户管理ToolStripMenuItem.Text = "用户管理";
            // 
            // createUserToolStripMenuItem
            // 
            this.createUserToolStripMenuItem.Name = "createUserToolStripMenuItem";
            this.createUserToolStripMenuItem.Size = new System.Drawing.Size(184, 22);
            this.createUserToolStripMenuItem.Text = "创建用户";
            this.createUserToolStripMenuItem.Click += new System.EventHandler(this.createUserToolStripMenuItem_Click);
            // 
            // editUserToolStripMenuItem
            // 
            this.editUserToolStripMenuItem.Name = "editUserToolStripMenuItem";
            this.editUserToolStripMenuItem.Size = new System.Drawing.Size(184, 22);
            this.editUserToolStripMenuItem.Text = "修改用户";
            // 
            // deleteUserToolStripMenuItem
            // 
            this.deleteUserToolStripMenuItem.Name = "deleteUserToolStripMenuItem";
            this.deleteUserToolStripMenuItem.Size = new System.Drawing.Size(184, 22);
            this.deleteUserToolStripMenuItem.Text = "删除用户";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(181, 6);
            // 
            // refreshUserListToolStripMenuItem
            // 
            this.refreshUserListToolStripMenuItem.Name = "refreshUserListToolStripMenuItem";
            this.refreshUserListToolStripMenuItem.Size = new System.Drawing.Size(184, 22);
            this.refreshUserListToolStripMenuItem.Text = "刷新用户列表";
            this.refreshUserListToolStripMenuItem.Click += new System.EventHandler(this.refreshUserListToolStripMenuItem_Click);
            // 
            // bindDeviceToUserToolStripMenuItem
            // 
            this.bindDeviceToUserToolStripMenuItem.Name = "bindDeviceToUserToolStripMenuItem";
            this.bindDeviceToUserToolStripMenuItem.Size = new System.Drawing.Size(184, 22);
            this.bindDeviceToUserToolStripMenuItem.Text = "绑定新的设备到用户";
            this.bindDeviceToUserToolStripMenuItem.Click += new System.EventHandler(this.bindDeviceToUserToolStripMenuItem_Click);
            // 
            // adminUserToolStripMenuItem
            // 
            this.adminUserToolStripMenuItem.Name = "adminUserToolStripMenuItem";
            this.adminUserToolStripMenuItem.Size = new System.Drawing.Size(184, 22);
            this.adminUserToolStripMenuItem.Text = "管理用户";
            this.adminUserToolStripMenuItem.Click += new System.EventHandler(this.adminUserToolStripMenuItem_Click);
            // 
            // 管理员ToolStripMenuItem
            // 
            this.管理员ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newAdminToolStripMenuItem,
            this.editAdminToolStripMenuItem,
            this.deleteToolStripMenuItem,
            this.toolStripSeparator1,
            this.refreshListToolStripMenuItem});
            this.管理员ToolStripMenuItem.Name = "管理员ToolStripMenuItem";
            this.管理员ToolStripMenuItem.Size = new System.Drawing.Size(56, 21);
            this.管理员ToolStripMenuItem.Text = "管理员";
            // 
            // newAdminToolStripMenuItem
            // 
            this.newAdminToolStripMenuItem.Name = "newAdminToolStripMenuItem";
            this.newAdminToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.newAdminToolStripMenuItem.Text = "新建管理员";
            this.newAdminToolStripMenuItem.Click += new System.EventHandler(this.newAdminToolStripMenuItem_Click);
            // 
            // editAdminToolStripMenuItem
            // 
            this.editAdminToolStripMenuItem.Name = "editAdminToolStripMenuItem";
            this.editAdminToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.editAdminToolStripMenuItem.Text = "修改资料";
            this.editAdminToolStripMenuItem.Click += new System.EventHandler(this.editAdminToolStripMenuItem_Click);
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.deleteToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.deleteToolStripMenuItem.Text = "删除选中的管理员";
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(169, 6);
            // 
            // refreshListToolStripMenuItem
            // 
            this.refreshListToolStripMenuItem.Name = "refreshListToolStripMenuItem";
            this.refreshListToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.refreshListToolStripMenuItem.Text = "刷新管理员列表";
            this.refreshListToolStripMenuItem.Click += new System.EventHandler(this.refreshListToolStripMenuItem_Click);
            // 
            // 工具ToolStripMenuItem
            // 
            this.工具ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.changeMyOwnPasswordToolStripMenuItem});
            this.工具ToolStripMenuItem.Name = "工具ToolStripMenuItem";
            this.工具ToolStripMenuItem.Size = new System.Drawing.Size(44, 21);
            this.工具ToolStripMenuItem.Text = "工具";
            // 
            // changeMyOwnPasswordToolStripMenuItem
            // 
            this.changeMyOwnPasswordToolStripMenuItem.Name = "changeMyOwnPasswordToolStripMenuItem";
            this.changeMyOwnPasswordToolStripMenuItem.Size = new System.Drawing.Size(148, 22);
            this.changeMyOwnPasswordToolStripMenuItem.Text = "修改登录密码";
            this.changeMyOwnPasswordToolStripMenuItem.Click += new System.EventHandler(this.changeMyOwnPasswordToolStripMenuItem_Click_1);
            // 
            // toolStrip1
            // 
            this.toolStrip1.Location = new System.Drawing.Point(0, 25);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(942, 25);
            this.toolStrip1.TabIndex = 2;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // tab_Device
            // 
            this.tab_Device.Controls.Add(this.tab_Devices);
            this.tab_Device.Controls.Add(this.tab_User);
            this.tab_Device.Controls.Add(this.tab_Admin);
            this.tab_Device.Controls.Add(this.tabPage1);
            this.tab_Device.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tab_Device.Location = new System.Drawing.Point(0, 50);
            this.tab_Device.Name = "tab_Device";
            this.tab_Device.SelectedIndex = 0;
            this.tab_Device.Size = new System.Drawing.Size(942, 469);
            this.tab_Device.TabIndex = 3;
            // 
            // tab_Devices
            // 
            this.tab_Devices.Controls.Add(this.dataGridView_Device);
            this.tab_Devices.Location = new System.Drawing.Point(4, 22);
            this.tab_Devices.Name = "tab_Devices";
            this.tab_Devices.Padding = new System.Windows.Forms.Padding(3);
            this.tab_Devices.Size = new System.Drawing.Size(934, 443);
            this.tab_Devices.TabIndex = 0;
            this.tab_Devices.Text = "设备管理";
            this.tab_Devices.UseVisualStyleBackColor = true;
            // 
            // dataGridView_Device
            // 
            this.dataGridView_Device.AllowUserToAddRows = false;
            this.dataGridView_Device.AllowUserToDeleteRows = false;
            this.dataGridView_Device.AllowUserToResizeRows = false;
            this.dataGridView_Device.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView_Device.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.col_Key,
            this.col_ID,
            this.col_PhoneNumber,
            this.col_IP,
            this.col_Online,
            this.col_Description,
            this.col_Width,
            this.col_Height,
            this.col_Model,
            this.col_Version,
            this.col_Routing});
            this.dataGridView_Device.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView_Device.Location = new System.Drawing.Point(3, 3);
            this.dataGridView_Device.Name = "dataGridView_Device";
            this.dataGridView_Device.RowTemplate.Height = 23;
            this.dataGridView_Device.Size = new System.Drawing.Size(928, 437);
            this.dataGridView_Device.TabIndex = 1;
            // 
            // col_Key
            // 
            this.col_Key.HeaderText = "Key";
            this.col_Key.Name = "col_Key";
            // 
            // col_ID
            // 
            this.col_ID.HeaderText = "设备ID";
            this.col_ID.Name = "col_ID";
            // 
            // col_PhoneNumber
            // 
            this.col_PhoneNumber.HeaderText = "手机号码";
            this.col_PhoneNumber.Name = "col_PhoneNumber";
            // 
            // col_IP
            // 
            this.col_IP.HeaderText = "IP地址";
            this.col_IP.Name = "col_IP";
            // 
            // col_Online
            // 
            this.col_Online.HeaderText = "状态";
            this.col_Online.Name = "col_Online";
            // 
            // col_Description
            // 
            this.col_Description.HeaderText = "说明";
            this.col_Description.Name = "col_Description";
            // 
            // col_Width
            // 
            this.col_Width.HeaderText = "宽度";
            this.col_Width.Name = "col_Width";
            // 
            // col_Height
            // 
            this.col_Height.HeaderText = "高度";
            this.col_Height.Name = "col_Height";
            // 
            // col_Model
            // 
            this.col_Model.HeaderText = "卡型号";
            this.col_Model.Name = "col_Model";
            // 
            // col_Version
            // 
            this.col_Version.HeaderText = "版本号";
            this.col_Version.Name = "col_Version";
            // 
            // col_Routing
            // 
            this.col_Routing.HeaderText = "走线方式";
            this.col_Routing.Name = "col_Routing";
            // 
            // tab_User
            // 
            this.tab_User.Controls.Add(this.dataGridView_User);
            this.tab_User.Location = new System.Drawing.Point(4, 22);
            this.tab_User.Name = "tab_User";
            this.tab_User.Padding = new System.Windows.Forms.Padding(3);
            this.tab_User.Size = new System.Drawing.Size(934, 443);
            this.tab_User.TabIndex = 1;
            this.tab_User.Text = "用户管理";
            this.tab_User.UseVisualStyleBackColor = true;
            // 
            // dataGridView_User
            // 
            this.dataGridView_User.AllowUserToAddRows = false;
            this.dataGridView_User.AllowUserToDeleteRows = false;
            this.dataGridView_User.AllowUserToResizeRows = false;
            this.dataGridView_User.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView_User.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.col_UserID,
            this.col_UserName,
            this.col_Password,
            this.col_CreateAt,
            this.col_UpdatedAt});
            this.dataGridView_User.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView_User.Location = new System.Drawing.Point(3, 3);
            this.dataGridView_User.Name = "dataGridView_User";
            this.dataGridView_User.RowTemplate.Height = 23;
            this.dataGridView_User.Size = new System.Drawing.Size(928, 437);
            this.dataGridView_User.TabIndex = 1;
            this.dataGridView_User.DoubleClick += new System.EventHandler(this.dataGridView_User_DoubleClick);
            // 
            // col_UserID
            // 
            this.col_UserID.HeaderText = "ID";
            this.col_UserID.Name = "col_UserID";
            this.col_UserID.Width = 60;
            // 
            // col_UserName
            // 
            this.col_UserName.HeaderText = "用户姓名";
            this.col_UserName.Name = "col_UserName";
            // 
            // col_Password
            // 
            this.col_Password.HeaderText = "密码";
            this.col_Password.Name = "col_Password";
            // 
            // col_CreateAt
            // 
            this.col_CreateAt.HeaderText = "创建时间";
            this.col_CreateAt.Name = "col_CreateAt";
            this.col_CreateAt.Width = 120;
            // 
            // col_UpdatedAt
            // 
            this.col_UpdatedAt.HeaderText = "更新时间";
            this.col_UpdatedAt.Name = "col_UpdatedAt";
            this.col_UpdatedAt.Width = 120;
            // 
            // tab_Admin
            // 
            this.tab_Admin.Controls.Add(this.dataGridView_Admin);
            this.tab_Admin.Location = new System.Drawing.Point(4, 22);
            this.tab_Admin.Name = "tab_Admin";
            this.tab_Admin.Size = new System.Drawing.Size(934, 443);
            this.tab_Admin.TabIndex = 2;
            this.tab_Admin.Text = "管理员";
            this.tab_Admin.UseVisualStyleBackColor = true;
            // 
            // dataGridView_Admin
            // 
            this.dataGridView_Admin.AllowUserToAddRows = false;
            this.dataGridView_Admin.AllowUserToDeleteRows = false;
            this.dataGridView_Admin.AllowUserToOrderColumns = true;
            this.dataGridView_Admin.AllowUserToResizeRows = false;
            this.dataGridView_Admin.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView_Admin.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.col_AdminID,
            this.col_AdminName,
            this.col_AdminPhoneNumber,
            this.col_AdminEmail,
            this.col_AdminAddress,
            this.col_AdminCreateAt,
            this.col_AdminUpdateAt});
            this.dataGridView_Admin.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView_Admin.Location = new System.Drawing.Point(0, 0);
            this.dataGridView_Admin.Name = "dataGridView_Admin";
            this.dataGridView_Admin.ReadOnly = true;
            this.dataGridView_Admin.RowTemplate.Height = 23;
            this.dataGridView_Admin.Size = new System.Drawing.Size(934, 443);
            this.dataGridView_Admin.TabIndex = 0;
            // 
            // col_AdminID
            // 
            this.col_AdminID.HeaderText = "ID";
            this.col_AdminID.Name = "col_AdminID";
            this.col_AdminID.ReadOnly = true;
            this.col_AdminID.Width = 50;
            // 
            // col_AdminName
            // 
            this.col_AdminName.HeaderText = "名称";
            this.col_AdminName.Name = "col_AdminName";
            this.col_AdminName.ReadOnly = true;
            this.col_AdminName.Width = 80;
            // 
            // col_AdminPhoneNumber
            // 
            this.col_AdminPhoneNumber.HeaderText = "电话号码";
            this.col_AdminPhoneNumber.Name = "col_AdminPhoneNumber";
            this.col_AdminPhoneNumber.ReadOnly = true;
            // 
            // col_AdminEmail
            // 
            this.col_AdminEmail.HeaderText = "邮箱";
            this.col_AdminEmail.Name = "col_AdminEmail";
            this.col_AdminEmail.ReadOnly = true;
            this.col_AdminEmail.Width = 150;
            // 
            // col_AdminAddress
            // 
            this.col_AdminAddress.HeaderText = "地址";
            this.col_AdminAddress.Name = "col_AdminAddress";
            this.col_AdminAddress.ReadOnly = true;
            this.col_AdminAddress.Width = 150;
            // 
            // col_AdminCreateAt
            // 
            this.col_AdminCreateAt.HeaderText = "创建于";
            this.col_AdminCreateAt.Name = "col_AdminCreateAt";
            this.col_AdminCreateAt.ReadOnly = true;
            this.col_AdminCreateAt.Width = 120;
            // 
            // col_AdminUpdateAt
            // 
            this.col_AdminUpdateAt.HeaderText = "修改于";
            this.col_AdminUpdateAt.Name = "col_AdminUpdateAt";
            this.col_AdminUpdateAt.ReadOnly = true;
            this.col_AdminUpdateAt.Width = 120;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.label6);
            this.tabPage1.Controls.Add(this.comboBox_DeviceModel);
            this.tabPage1.Controls.Add(this.button2);
            this.tabPage1.Controls.Add(this.button_SaveToTxt);
            this.tabPage1.Controls.Add(this.richTextBox1);
            this.tabPage1.Controls.Add(this.textBox_UserID);
            this.tabPage1.Controls.Add(this.label5);
            this.tabPage1.Controls.Add(this.textBox_DeviceID);
            this.tabPage1.Controls.Add(this.label4);
            this.tabPage1.Controls.Add(this.button4_Print);
            this.tabPage1.Controls.Add(this.button_BindDevice);
            this.tabPage1.Controls.Add(this.button2_NewUser);
            this.tabPage1.Controls.Add(this.textBox_NewUserPassword);
            this.tabPage1.Controls.Add(this.label3);
            this.tabPage1.Controls.Add(this.textBox_NewUserName);
            this.tabPage1.Controls.Add(this.label2);
            this.tabPage1.Controls.Add(this.textBox_DeviceCode);
            this.tabPage1.Controls.Add(this.button_ImportDevice);
            this.tabPage1.Controls.Add(this.label1);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(934, 443);
            this.tabPage1.TabIndex = 3;
            this.tabPage1.Text = "设备出库";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(463, 163);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(79, 23);
            this.label6.TabIndex = 18;
            this.label6.Text = "设备型号";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // comboBox_DeviceModel
            // 
            this.comboBox_DeviceModel.FormattingEnabled = true;
            this.comboBox_DeviceModel.Items.AddRange(new object[] {
            "ZH-G0",
            "ZH-G1",
            "ZH-G2",
            "ZH-G3"});
            this.comboBox_DeviceModel.Location = new System.Drawing.Point(548, 165);
            this.comboBox_DeviceModel.Name = "comboBox_DeviceModel";
            this.comboBox_DeviceModel.Size = new System.Drawing.Size(205, 20);
            this.comboBox_DeviceModel.TabIndex = 17;
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(215, 393);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(103, 23);
            this.button2.TabIndex = 16;
            this.button2.Text = "打印";
            this.button2.UseVisualStyleBackColor = true;
            // 
            // button_SaveToTxt
            // 
            this.button_SaveToTxt.Location = new System.Drawing.Point(54, 393);
            this.button_SaveToTxt.Name = "button_SaveToTxt";
            this.button_SaveToTxt.Size = new System.Drawing.Size(115, 23);
            this.button_SaveToTxt.TabIndex = 15;
            this.button_SaveToTxt.Text = "保存为Txt";
            this.button_SaveToTxt.UseVisualStyleBackColor = true;
            // 
            // richTextBox1
            // 
            this.richTextBox1.Location = new System.Drawing.Point(6, 6);
            this.richTextBox1.Name = "richTextBox1";
            this.richTextBox1.Size = new System.Drawing.Size(375, 370);
            this.richTextBox1.TabIndex = 14;
            this.richTextBox1.Text = global::LedControlSystem.Properties.Resources.ProjectDir;
            // 
            // textBox_UserID
            // 
            this.textBox_UserID.Location = new System.Drawing.Point(548, 30);
            this.textBox_UserID.Name = "textBox_UserID";
            this.textBox_UserID.ReadOnly = true;
            this.textBox_UserID.Size = new System.Drawing.Size(205, 21);
            this.textBox_UserID.TabIndex = 13;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(463, 33);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(79, 12);
            this.label5.TabIndex = 12;
            this.label5.Text = "用户ID";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textBox_DeviceID
            // 
            this.textBox_DeviceID.Location = new System.Drawing.Point(548, 188);
            this.textBox_DeviceID.Name = "textBox_DeviceID";
            this.textBox_DeviceID.ReadOnly = true;
            this.textBox_DeviceID.Size = new System.Drawing.Size(205, 21);
            this.textBox_DeviceID.TabIndex = 11;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(463, 191);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(79, 12);
            this.label4.TabIndex = 10;
            this.label4.Text = "设备ID";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // button4_Print
            // 
            this.button4_Print.Enabled = false;
            this.button4_Print.Location = new System.Drawing.Point(759, 241);
            this.button4_Print.Name = "button4_Print";
            this.button4_Print.Size = new System.Drawing.Size(75, 23);
            this.button4_Print.TabIndex = 9;
            this.button4_Print.Text = "打印";
            this.button4_Print.UseVisualStyleBackColor = true;
            this.button4_Print.Click += new System.EventHandler(this.button4_Print_Click);
            // 
            // button_BindDevice
            // 
            this.button_BindDevice.Enabled = false;
            this.button_BindDevice.Location = new System.Drawing.Point(759, 212);
            this.button_BindDevice.Name = "button_BindDevice";
            this.button_BindDevice.Size = new System.Drawing.Size(75, 23);
            this.button_BindDevice.TabIndex = 8;
            this.button_BindDevice.Text = "绑定";
            this.button_BindDevice.UseVisualStyleBackColor = true;
            this.button_BindDevice.Click += new System.EventHandler(this.button_BindDevice_Click);
            // 
            // button2_NewUser
            // 
            this.button2_NewUser.Location = new System.Drawing.Point(759, 28);
            this.button2_NewUser.Name = "button2_NewUser";
            this.button2_NewUser.Size = new System.Drawing.Size(75, 23);
            this.button2_NewUser.TabIndex = 7;
            this.button2_NewUser.Text = "生成用户";
            this.button2_NewUser.UseVisualStyleBackColor = true;
            this.button2_NewUser.Click += new System.EventHandler(this.button2_NewUser_Click);
            // 
            // textBox_NewUserPassword
            // 
            this.textBox_NewUserPassword.Location = new System.Drawing.Point(548, 84);
            this.textBox_NewUserPassword.Name = "textBox_NewUserPassword";
            this.textBox_NewUserPassword.ReadOnly = true;
            this.textBox_NewUserPassword.Size = new System.Drawing.Size(205, 21);
            this.textBox_NewUserPassword.TabIndex = 6;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(463, 87);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(79, 12);
            this.label3.TabIndex = 5;
            this.label3.Text = "密码";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textBox_NewUserName
            // 
            this.textBox_NewUserName.Location = new System.Drawing.Point(548, 57);
            this.textBox_NewUserName.Name = "textBox_NewUserName";
            this.textBox_NewUserName.ReadOnly = true;
            this.textBox_NewUserName.Size = new System.Drawing.Size(205, 21);
            this.textBox_NewUserName.TabIndex = 4;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(463, 60);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(79, 12);
            this.label2.TabIndex = 3;
            this.label2.Text = "用户名";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textBox_DeviceCode
            // 
            this.textBox_DeviceCode.Location = new System.Drawing.Point(548, 137);
            this.textBox_DeviceCode.Name = "textBox_DeviceCode";
            this.textBox_DeviceCode.Size = new System.Drawing.Size(205, 21);
            this.textBox_DeviceCode.TabIndex = 2;
            this.textBox_DeviceCode.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox_DeviceID_KeyDown);
            // 
            // button_ImportDevice
            // 
            this.button_ImportDevice.Enabled = false;
            this.button_ImportDevice.Location = new System.Drawing.Point(759, 135);
            this.button_ImportDevice.Name = "button_ImportDevice";
            this.button_ImportDevice.Size = new System.Drawing.Size(75, 23);
            this.button_ImportDevice.TabIndex = 1;
            this.button_ImportDevice.Text = "导入";
            this.button_ImportDevice.UseVisualStyleBackColor = true;
            this.button_ImportDevice.Click += new System.EventHandler(this.button_ImportDevice_Click);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(463, 136);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(79, 23);
            this.label1.TabIndex = 0;
            this.label1.Text = "设备号";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // formGPRSAdmin
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(942, 519);
            this.Controls.Add(this.tab_Device);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "formGPRSAdmin";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "formGPRSAdmin";
            this.Load += new System.EventHandler(this.formGPRSAdmin_Load);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.tab_Device.ResumeLayout(false);
            this.tab_Devices.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_Device)).EndInit();
            this.tab_User.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_User)).EndInit();
            this.tab_Admin.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_Admin)).EndInit();
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem 设备管理ToolStripMenuItem;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.TabControl tab_Device;
        private System.Windows.Forms.TabPage tab_Devices;
        private System.Windows.Forms.TabPage tab_User;
        private System.Windows.Forms.TabPage tab_Admin;
        private System.Windows.Forms.DataGridView dataGridView_Device;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_Key;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_ID;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_PhoneNumber;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_IP;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_Online;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_Description;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_Width;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_Height;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_Model;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_Version;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_Routing;
        private System.Windows.Forms.DataGridView dataGridView_User;
        private System.Windows.Forms.ToolStripMenuItem 用户管理ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem createUserToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editUserToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteUserToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 管理员ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem newAdminToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editAdminToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem refreshListToolStripMenuItem;
        private System.Windows.Forms.DataGridView dataGridView_Admin;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_AdminID;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_AdminName;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_AdminPhoneNumber;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_AdminEmail;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_AdminAddress;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_AdminCreateAt;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_AdminUpdateAt;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem 工具ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem changeMyOwnPasswordToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem refreshUserListToolStripMenuItem;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_UserID;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_UserName;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_Password;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_CreateAt;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_UpdatedAt;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TextBox textBox_NewUserPassword;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox textBox_NewUserName;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBox_DeviceCode;
        private System.Windows.Forms.Button button_ImportDevice;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button button4_Print;
        private System.Windows.Forms.Button button_BindDevice;
        private System.Windows.Forms.Button button2_NewUser;
        private System.Windows.Forms.TextBox textBox_DeviceID;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox textBox_UserID;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ToolStripMenuItem bindDeviceToUserToolStripMenuItem;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Button button_SaveToTxt;
        private System.Windows.Forms.RichTextBox richTextBox1;
        private System.Windows.Forms.ToolStripMenuItem adminGetDeviceListToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem bindDeviceToUserMenuToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem unbindToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem adminUserToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem Send_ToolStripMenuItem;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ComboBox comboBox_DeviceModel;
    }
}
