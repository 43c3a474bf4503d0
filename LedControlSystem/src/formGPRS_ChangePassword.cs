/*
 * A modal dialog that collects the old password and a new one typed twice. It checks locally that
 * the two new entries match, and only then sends the old and new passwords to
 * GprsAdministrator.API_AdminChangePassword. On success it sets DialogResult to OK, which closes
 * the dialog. On failure it shows GprsAdministrator.Message and stays open for another try.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LedControlSystem
{
    /// <summary>
    /// Asks for the old password and the new one twice, and changes the logged-in administrator's
    /// password on the GPRS server.
    /// </summary>
    public class formGPRS_ChangePassword : Form
    {
        // Whose password this is: false, the logged-in administrator's, is the only kind the tool
        // changes.
        public bool IsUser;

        public formGPRS_ChangePassword()
        {
            this.InitializeComponent();
        }

        /// <summary>Shows the dialog with the old and the new password filled in from the arguments.</summary>
        public void ChangePassword(string pOldPassword, string pNewPassword)
        {
            this.textBox_Old.Text = pOldPassword;
            this.textBox_New.Text = pNewPassword;
            // textBox_New2 is not pre-filled, so the caller's new password must be typed again
            // before OK passes the match check.
            base.ShowDialog();
        }

        private void button_OK_Click(object sender, EventArgs e)
        {
            // The comparison is exact and case-sensitive, and two empty boxes match, so an empty
            // new password is passed on to the server call.
            if (this.textBox_New.Text != this.textBox_New2.Text)
            {
                MessageBox.Show("两次输入的新密码不一致");
            }
            else if (GprsAdministrator.API_AdminChangePassword(this.textBox_Old.Text, this.textBox_New.Text))
            {
                MessageBox.Show("密码修改成功");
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
            this.textBox_Old = new TextBox();
            this.textBox_New = new TextBox();
            this.textBox_New2 = new TextBox();
            this.button_OK = new Button();
            this.button_Cancel = new Button();
            base.SuspendLayout();
            this.label1.Location = new Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new Size(80, 21);
            this.label1.TabIndex = 0;
            this.label1.Text = "原密码";
            this.label1.TextAlign = ContentAlignment.MiddleRight;
            this.label2.Location = new Point(12, 42);
            this.label2.Name = "label2";
            this.label2.Size = new Size(80, 21);
            this.label2.TabIndex = 2;
            this.label2.Text = "新密码";
            this.label2.TextAlign = ContentAlignment.MiddleRight;
            this.label3.Location = new Point(12, 69);
            this.label3.Name = "label3";
            this.label3.Size = new Size(80, 21);
            this.label3.TabIndex = 4;
            this.label3.Text = "再输一次";
            this.label3.TextAlign = ContentAlignment.MiddleRight;
            this.textBox_Old.Location = new Point(98, 15);
            this.textBox_Old.Name = "textBox_Old";
            this.textBox_Old.PasswordChar = '*';
            this.textBox_Old.Size = new Size(180, 21);
            this.textBox_Old.TabIndex = 1;
            this.textBox_New.Location = new Point(98, 42);
            this.textBox_New.Name = "textBox_New";
            this.textBox_New.PasswordChar = '*';
            this.textBox_New.Size = new Size(180, 21);
            this.textBox_New.TabIndex = 3;
            this.textBox_New2.Location = new Point(98, 69);
            this.textBox_New2.Name = "textBox_New2";
            this.textBox_New2.PasswordChar = '*';
            this.textBox_New2.Size = new Size(180, 21);
            this.textBox_New2.TabIndex = 5;
            this.button_OK.Location = new Point(122, 104);
            this.button_OK.Name = "button_OK";
            this.button_OK.Size = new Size(75, 23);
            this.button_OK.TabIndex = 6;
            this.button_OK.Text = "确定";
            this.button_OK.UseVisualStyleBackColor = true;
            this.button_OK.Click += this.button_OK_Click;
            this.button_Cancel.DialogResult = DialogResult.Cancel;
            this.button_Cancel.Location = new Point(203, 104);
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.Size = new Size(75, 23);
            this.button_Cancel.TabIndex = 7;
            this.button_Cancel.Text = "取消";
            this.button_Cancel.UseVisualStyleBackColor = true;
            base.AcceptButton = this.button_OK;
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.CancelButton = this.button_Cancel;
            base.ClientSize = new Size(294, 139);
            base.Controls.Add(this.label1);
            base.Controls.Add(this.textBox_Old);
            base.Controls.Add(this.label2);
            base.Controls.Add(this.textBox_New);
            base.Controls.Add(this.label3);
            base.Controls.Add(this.textBox_New2);
            base.Controls.Add(this.button_OK);
            base.Controls.Add(this.button_Cancel);
            base.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            base.Name = "formGPRS_ChangePassword";
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = "修改登录密码";
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        private IContainer components = null;

        private Label label1;

        private Label label2;

        private Label label3;

        private TextBox textBox_Old;

        private TextBox textBox_New;

        private TextBox textBox_New2;

        private Button button_OK;

        private Button button_Cancel;
    }
}
