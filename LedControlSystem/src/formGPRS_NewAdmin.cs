/*
 * One dialog serves both creating and editing a GPRS administrator, and adminID alone decides the
 * mode. It stays null for CreateNew and is taken from the grid row for Edit. button_OK_Click first
 * checks the trimmed name, then calls API_CreateAdmin (with the password) or API_UpdateAdmin
 * (without it). Only a server success sets DialogResult to OK and closes the dialog; a failure
 * shows GprsAdministrator.Message and keeps the dialog open.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LedControlSystem
{
    /// <summary>
    /// An administrator's name, password, phone, e-mail and address: CreateNew makes a new
    /// administrator, Edit changes one (its password is changed only by its owner, in
    /// formGPRS_ChangePassword). Each returns true when the server took it.
    /// </summary>
    public class formGPRS_NewAdmin : Form
    {
        // The id of the administrator that Edit changes; null for CreateNew.
        private string adminID;

        public formGPRS_NewAdmin()
        {
            this.InitializeComponent();
        }

        public bool CreateNew()
        {
            this.Text = "新建管理员";
            // Cancel, or closing the window, gives a result other than OK, so this returns false.
            return base.ShowDialog() == DialogResult.OK;
        }

        public bool Edit(DataGridViewRow row)
        {
            if (row == null)
            {
                return false;
            }
            // The row's cells must be in the order id, name, phone, e-mail, address. A null cell
            // value throws here, because ToString is called on it directly.
            this.adminID = row.Cells[0].Value.ToString();
            this.textBox_Name.Text = row.Cells[1].Value.ToString();
            this.textBox_Phone.Text = row.Cells[2].Value.ToString();
            this.textBox_Email.Text = row.Cells[3].Value.ToString();
            this.textBox_Address.Text = row.Cells[4].Value.ToString();
            // The password box is disabled in edit mode, since API_UpdateAdmin takes no password.
            this.textBox_Password.Enabled = false;
            this.Text = "修改管理员资料";
            return base.ShowDialog() == DialogResult.OK;
        }

        private void button_OK_Click(object sender, EventArgs e)
        {
            // The name is trimmed, so a name made only of spaces is rejected. The other fields are
            // sent exactly as typed.
            string name = this.textBox_Name.Text.Trim();
            if (name == "")
            {
                MessageBox.Show("名称不能为空");
                return;
            }
            if (this.adminID == null ? GprsAdministrator.API_CreateAdmin(name, this.textBox_Password.Text, this.textBox_Phone.Text, this.textBox_Email.Text, this.textBox_Address.Text)
                : GprsAdministrator.API_UpdateAdmin(this.adminID, name, this.textBox_Phone.Text, this.textBox_Email.Text, this.textBox_Address.Text))
            {
                base.DialogResult = DialogResult.OK;
            }
            else
            {
                MessageBox.Show(GprsAdministrator.Message);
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
            this.label2 = new Label();
            this.label3 = new Label();
            this.label4 = new Label();
            this.label5 = new Label();
            this.textBox_Name = new TextBox();
            this.textBox_Password = new TextBox();
            this.textBox_Phone = new TextBox();
            this.textBox_Email = new TextBox();
            this.textBox_Address = new TextBox();
            this.button_OK = new Button();
            this.button_Cancel = new Button();
            base.SuspendLayout();
            this.label1.Location = new Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new Size(70, 21);
            this.label1.TabIndex = 0;
            this.label1.Text = "名称";
            this.label1.TextAlign = ContentAlignment.MiddleRight;
            this.label2.Location = new Point(12, 42);
            this.label2.Name = "label2";
            this.label2.Size = new Size(70, 21);
            this.label2.TabIndex = 2;
            this.label2.Text = "密码";
            this.label2.TextAlign = ContentAlignment.MiddleRight;
            this.label3.Location = new Point(12, 69);
            this.label3.Name = "label3";
            this.label3.Size = new Size(70, 21);
            this.label3.TabIndex = 4;
            this.label3.Text = "电话号码";
            this.label3.TextAlign = ContentAlignment.MiddleRight;
            this.label4.Location = new Point(12, 96);
            this.label4.Name = "label4";
            this.label4.Size = new Size(70, 21);
            this.label4.TabIndex = 6;
            this.label4.Text = "邮箱";
            this.label4.TextAlign = ContentAlignment.MiddleRight;
            this.label5.Location = new Point(12, 123);
            this.label5.Name = "label5";
            this.label5.Size = new Size(70, 21);
            this.label5.TabIndex = 8;
            this.label5.Text = "地址";
            this.label5.TextAlign = ContentAlignment.MiddleRight;
            this.textBox_Name.Location = new Point(88, 15);
            this.textBox_Name.Name = "textBox_Name";
            this.textBox_Name.Size = new Size(200, 21);
            this.textBox_Name.TabIndex = 1;
            this.textBox_Password.Location = new Point(88, 42);
            this.textBox_Password.Name = "textBox_Password";
            this.textBox_Password.PasswordChar = '*';
            this.textBox_Password.Size = new Size(200, 21);
            this.textBox_Password.TabIndex = 3;
            this.textBox_Phone.Location = new Point(88, 69);
            this.textBox_Phone.Name = "textBox_Phone";
            this.textBox_Phone.Size = new Size(200, 21);
            this.textBox_Phone.TabIndex = 5;
            this.textBox_Email.Location = new Point(88, 96);
            this.textBox_Email.Name = "textBox_Email";
            this.textBox_Email.Size = new Size(200, 21);
            this.textBox_Email.TabIndex = 7;
            this.textBox_Address.Location = new Point(88, 123);
            this.textBox_Address.Name = "textBox_Address";
            this.textBox_Address.Size = new Size(200, 21);
            this.textBox_Address.TabIndex = 9;
            this.button_OK.Location = new Point(132, 158);
            this.button_OK.Name = "button_OK";
            this.button_OK.Size = new Size(75, 23);
            this.button_OK.TabIndex = 10;
            this.button_OK.Text = "确定";
            this.button_OK.UseVisualStyleBackColor = true;
            this.button_OK.Click += this.button_OK_Click;
            this.button_Cancel.DialogResult = DialogResult.Cancel;
            this.button_Cancel.Location = new Point(213, 158);
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.Size = new Size(75, 23);
            this.button_Cancel.TabIndex = 11;
            this.button_Cancel.Text = "取消";
            this.button_Cancel.UseVisualStyleBackColor = true;
            base.AcceptButton = this.button_OK;
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.CancelButton = this.button_Cancel;
            base.ClientSize = new Size(304, 193);
            base.Controls.Add(this.label1);
            base.Controls.Add(this.textBox_Name);
            base.Controls.Add(this.label2);
            base.Controls.Add(this.textBox_Password);
            base.Controls.Add(this.label3);
            base.Controls.Add(this.textBox_Phone);
            base.Controls.Add(this.label4);
            base.Controls.Add(this.textBox_Email);
            base.Controls.Add(this.label5);
            base.Controls.Add(this.textBox_Address);
            base.Controls.Add(this.button_OK);
            base.Controls.Add(this.button_Cancel);
            base.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            base.Name = "formGPRS_NewAdmin";
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = "formGPRS_NewAdmin";
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        private IContainer components = null;

        private Label label1;

        private Label label2;

        private Label label3;

        private Label label4;

        private Label label5;

        private TextBox textBox_Name;

        private TextBox textBox_Password;

        private TextBox textBox_Phone;

        private TextBox textBox_Email;

        private TextBox textBox_Address;

        private Button button_OK;

        private Button button_Cancel;
    }
}
