/*
 * Lists one user's devices in a read-only grid. nowUserID is the only state. When the caller sets
 * it before the form loads, the Load handler fills the box and queries at once; otherwise the
 * query button takes it from the trimmed text box. ShowDevices asks GprsAdministrator for the list
 * and rebuilds the grid from the result.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;

namespace LedControlSystem
{
    /// <summary>
    /// The devices bound to one user. nowUserID is the user's name (the user grid hands it over);
    /// without one, a name is typed and 查询 lists that user's devices.
    /// </summary>
    public class formGPRS_UserDeviceList : Form
    {
        public string nowUserID;

        public formGPRS_UserDeviceList()
        {
            this.InitializeComponent();
        }

        private void formGPRS_UserDeviceList_Load(object sender, EventArgs e)
        {
            if (this.nowUserID != null)
            {
                this.textBox_User.Text = this.nowUserID;
                this.ShowDevices();
            }
        }

        private void button_Query_Click(object sender, EventArgs e)
        {
            this.nowUserID = this.textBox_User.Text.Trim();
            this.ShowDevices();
        }

        private void ShowDevices()
        {
            JArray array = GprsAdministrator.API_GetUserDeviceList(this.nowUserID);
            // A null array means the request failed: the grid keeps its previous rows and the
            // server's message is shown.
            if (array == null)
            {
                MessageBox.Show(GprsAdministrator.Message);
                return;
            }
            // Rows are cleared before adding, so repeated queries replace the list rather than
            // append to it. Each device object must carry id, deviceCode, model and createdAt,
            // which fill the grid's columns in that order.
            this.dataGridView_Device.Rows.Clear();
            foreach (JToken device in array)
            {
                this.dataGridView_Device.Rows.Add(device["id"].ToString(), device["deviceCode"].ToString(), device["model"].ToString(), device["createdAt"].ToString());
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.textBox_User = new TextBox();
            this.button_Query = new Button();
            this.dataGridView_Device = new DataGridView();
            this.col_ID = new DataGridViewTextBoxColumn();
            this.col_Code = new DataGridViewTextBoxColumn();
            this.col_Model = new DataGridViewTextBoxColumn();
            this.col_CreatedAt = new DataGridViewTextBoxColumn();
            ((ISupportInitialize)this.dataGridView_Device).BeginInit();
            base.SuspendLayout();
            this.label1.Location = new Point(12, 12);
            this.label1.Name = "label1";
            this.label1.Size = new Size(60, 21);
            this.label1.TabIndex = 0;
            this.label1.Text = "用户名";
            this.label1.TextAlign = ContentAlignment.MiddleRight;
            this.textBox_User.Location = new Point(78, 12);
            this.textBox_User.Name = "textBox_User";
            this.textBox_User.Size = new Size(160, 21);
            this.textBox_User.TabIndex = 1;
            this.button_Query.Location = new Point(244, 11);
            this.button_Query.Name = "button_Query";
            this.button_Query.Size = new Size(75, 23);
            this.button_Query.TabIndex = 2;
            this.button_Query.Text = "查询";
            this.button_Query.UseVisualStyleBackColor = true;
            this.button_Query.Click += this.button_Query_Click;
            this.dataGridView_Device.AllowUserToAddRows = false;
            this.dataGridView_Device.AllowUserToDeleteRows = false;
            this.dataGridView_Device.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.dataGridView_Device.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView_Device.Columns.AddRange(new DataGridViewColumn[] { this.col_ID, this.col_Code, this.col_Model, this.col_CreatedAt });
            this.dataGridView_Device.Location = new Point(12, 42);
            this.dataGridView_Device.Name = "dataGridView_Device";
            this.dataGridView_Device.ReadOnly = true;
            this.dataGridView_Device.RowTemplate.Height = 23;
            this.dataGridView_Device.Size = new Size(500, 260);
            this.dataGridView_Device.TabIndex = 3;
            this.col_ID.HeaderText = "设备ID";
            this.col_ID.Name = "col_ID";
            this.col_ID.Width = 60;
            this.col_Code.HeaderText = "设备号";
            this.col_Code.Name = "col_Code";
            this.col_Code.Width = 140;
            this.col_Model.HeaderText = "设备型号";
            this.col_Model.Name = "col_Model";
            this.col_CreatedAt.HeaderText = "导入时间";
            this.col_CreatedAt.Name = "col_CreatedAt";
            this.col_CreatedAt.Width = 140;
            base.AcceptButton = this.button_Query;
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(524, 314);
            base.Controls.Add(this.label1);
            base.Controls.Add(this.textBox_User);
            base.Controls.Add(this.button_Query);
            base.Controls.Add(this.dataGridView_Device);
            base.Name = "formGPRS_UserDeviceList";
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = "用户的设备";
            base.Load += this.formGPRS_UserDeviceList_Load;
            ((ISupportInitialize)this.dataGridView_Device).EndInit();
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        private IContainer components = null;

        private Label label1;

        private TextBox textBox_User;

        private Button button_Query;

        private DataGridView dataGridView_Device;

        private DataGridViewTextBoxColumn col_ID;

        private DataGridViewTextBoxColumn col_Code;

        private DataGridViewTextBoxColumn col_Model;

        private DataGridViewTextBoxColumn col_CreatedAt;
    }
}
