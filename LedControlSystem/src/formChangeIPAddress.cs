/*
 * Shows a panel's current and new IP address, lets the user edit the new one and then either send
 * a SET_IP command to the panel or just record the new address locally. The form works on the
 * LedPanel passed to its constructor. Edits to the new-address box write straight into
 * panel.IPNew. The Send and Save handlers then copy IPNew into IPOld, so IPOld always holds the
 * address last accepted as the panel's own.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using LedCommunication;
using LedControl;

namespace LedControlSystem
{
    public class formChangeIPAddress : Form
    {
        /// <summary>
        /// Static, so every instance reports the same ID; the constructor hands it to formMain.ML
        /// before the refresh.
        /// </summary>
        public static string FormID
        {
            get
            {
                return formChangeIPAddress.formID;
            }
            set
            {
                formChangeIPAddress.formID = value;
            }
        }

        public formChangeIPAddress(LedPanel pPanel)
        {
            this.InitializeComponent();
            this.panel = pPanel;
            // NowFormID is set before Refresh(this) so that the refresh that follows works under
            // this form's ID.
            formMain.ML.NowFormID = formChangeIPAddress.FormID;
            formMain.ML.Refresh(this);
        }

        /// <summary>
        /// Leaves panel null.
        /// </summary>
        public formChangeIPAddress()
        {
            this.InitializeComponent();
        }

        private void formChangeIPAddress_Load(object sender, EventArgs e)
        {
            this.textBox_IP_Old.Text = this.panel.IPOld.ToString();
            this.textBox_IP_New.Text = this.panel.IPNew.ToString();
            // Checking the box here happens while it lacks focus, so
            // checkBox_LinkModel_CheckedChanged returns early and LinkModel is not written back.
            if (this.panel.LinkModel == 0)
            {
                this.checkBox_LinkModel.Checked = true;
            }
        }

        private void button_Add_Save_Click(object sender, EventArgs e)
        {
            // IPNew is reparsed from its string, so IPOld gets a separate IPAddress instance
            // rather than a shared reference.
            this.panel.IPOld = IPAddress.Parse(this.panel.IPNew.ToString());
            base.Dispose();
        }

        private void button_Close_Click(object sender, EventArgs e)
        {
            base.Dispose();
        }

        private void button_Add_Send_Click(object sender, EventArgs e)
        {
            if (this.panel.IPNew.Equals(this.panel.IPOld))
            {
                MessageBox.Show(formMain.ML.GetStr("Net_NewIPisOldIP"));
                return;
            }
            // The payload is the raw address bytes, four for IPv4, addressed to the panel's
            // Address.
            byte[] pData_Cmds = LedProtocol.GetDataByCmdAndData(this.panel.Address, LedCmdType.SET_IP, 0, this.panel.IPNew.GetAddressBytes());
            CommBase recSend = formSendData.GetSenderByPanel(this.panel, true);
            recSend.SendDataList = new List<byte[]>();
            recSend.SendDataList.Add(pData_Cmds);
            // The receive list is cleared before sending, so only replies to this command count.
            recSend.ReciveDataList.Clear();
            recSend.SendByList();
            // 20 polls of 100 ms give the panel about two seconds to answer, blocking the UI
            // thread meanwhile. Any received packet counts as success. If none arrives, the loop
            // ends silently and IPOld is left unchanged.
            int recivecnt = 20;
            while (recivecnt > 0)
            {
                recivecnt--;
                Thread.Sleep(100);
                if (recSend.ReciveDataList.Count > 0)
                {
                    this.panel.IPOld = IPAddress.Parse(this.panel.IPNew.ToString());
                    MessageBox.Show(formMain.ML.GetStr("Net_IPChangeSuccessful"));
                    return;
                }
            }
        }

        private bool IsLocalIP(IPAddress pIP)
        {
            IPAddress[] localIPs = Dns.GetHostAddresses(Dns.GetHostName());
            byte[] pIPs = pIP.GetAddressBytes();
            for (int i = 0; i < localIPs.Length; i++)
            {
                byte[] localIP = localIPs[i].GetAddressBytes();
                if (localIP[0] == pIPs[0] && localIP[1] == pIPs[1] && localIP[2] == pIPs[2])
                {
                    return true;
                }
            }
            return false;
        }

        private void textBox_IP_New_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // On a parse failure IPNew keeps its last valid value and the text turns red.
                this.panel.IPNew = IPAddress.Parse(this.textBox_IP_New.Text);
                this.textBox_IP_New.ForeColor = Color.Black;
            }
            catch
            {
                this.textBox_IP_New.ForeColor = Color.Red;
            }
        }

        private void checkBox_LinkModel_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox cBox = (CheckBox)sender;
            // Ignores changes not made by the user, such as the one set in
            // formChangeIPAddress_Load.
            if (!cBox.Focused)
            {
                return;
            }
            // Checked maps to LinkModel 0, unchecked to 1.
            if (cBox.Checked)
            {
                this.panel.LinkModel = 0;
                return;
            }
            this.panel.LinkModel = 1;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The old-IP box is disabled, and the Close button and link-mode checkbox are created
        /// hidden.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(formChangeIPAddress));
            this.groupBox2 = new GroupBox();
            this.textBox_IP_New = new TextBox();
            this.textBox_IP_Old = new TextBox();
            this.label_IP_New = new Label();
            this.label_IP_Old = new Label();
            this.button_Add_Save = new Button();
            this.button_Close = new Button();
            this.button_Add_Send = new Button();
            this.checkBox_LinkModel = new CheckBox();
            this.groupBox2.SuspendLayout();
            base.SuspendLayout();
            this.groupBox2.Controls.Add(this.textBox_IP_New);
            this.groupBox2.Controls.Add(this.textBox_IP_Old);
            this.groupBox2.Controls.Add(this.label_IP_New);
            this.groupBox2.Controls.Add(this.label_IP_Old);
            this.groupBox2.Location = new Point(12, 12);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new Size(513, 50);
            this.groupBox2.TabIndex = 2;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "IP地址";
            this.textBox_IP_New.Location = new Point(364, 19);
            this.textBox_IP_New.Name = "textBox_IP_New";
            this.textBox_IP_New.Size = new Size(121, 21);
            this.textBox_IP_New.TabIndex = 12;
            this.textBox_IP_New.TextChanged += this.textBox_IP_New_TextChanged;
            this.textBox_IP_Old.Enabled = false;
            this.textBox_IP_Old.Location = new Point(125, 20);
            this.textBox_IP_Old.Name = "textBox_IP_Old";
            this.textBox_IP_Old.Size = new Size(116, 21);
            this.textBox_IP_Old.TabIndex = 7;
            this.label_IP_New.Location = new Point(246, 20);
            this.label_IP_New.Name = "label_IP_New";
            this.label_IP_New.Size = new Size(116, 20);
            this.label_IP_New.TabIndex = 6;
            this.label_IP_New.Text = "新IP地址";
            this.label_IP_New.TextAlign = ContentAlignment.MiddleRight;
            this.label_IP_Old.Location = new Point(7, 20);
            this.label_IP_Old.Name = "label_IP_Old";
            this.label_IP_Old.Size = new Size(116, 21);
            this.label_IP_Old.TabIndex = 5;
            this.label_IP_Old.Text = "原IP地址";
            this.label_IP_Old.TextAlign = ContentAlignment.MiddleRight;
            this.button_Add_Save.Location = new Point(332, 80);
            this.button_Add_Save.Name = "button_Add_Save";
            this.button_Add_Save.Size = new Size(75, 23);
            this.button_Add_Save.TabIndex = 9;
            this.button_Add_Save.Text = "保存";
            this.button_Add_Save.UseVisualStyleBackColor = true;
            this.button_Add_Save.Click += this.button_Add_Save_Click;
            this.button_Close.Location = new Point(450, 84);
            this.button_Close.Name = "button_Close";
            this.button_Close.Size = new Size(75, 23);
            this.button_Close.TabIndex = 7;
            this.button_Close.Text = "确定";
            this.button_Close.UseVisualStyleBackColor = true;
            this.button_Close.Visible = false;
            this.button_Close.Click += this.button_Close_Click;
            this.button_Add_Send.Location = new Point(164, 80);
            this.button_Add_Send.Name = "button_Add_Send";
            this.button_Add_Send.Size = new Size(75, 23);
            this.button_Add_Send.TabIndex = 8;
            this.button_Add_Send.Text = "发送";
            this.button_Add_Send.UseVisualStyleBackColor = true;
            this.button_Add_Send.Click += this.button_Add_Send_Click;
            this.checkBox_LinkModel.AutoSize = true;
            this.checkBox_LinkModel.Location = new Point(35, 84);
            this.checkBox_LinkModel.Name = "checkBox_LinkModel";
            this.checkBox_LinkModel.Size = new Size(72, 16);
            this.checkBox_LinkModel.TabIndex = 10;
            this.checkBox_LinkModel.Text = "单机直连";
            this.checkBox_LinkModel.UseVisualStyleBackColor = true;
            this.checkBox_LinkModel.Visible = false;
            this.checkBox_LinkModel.CheckedChanged += this.checkBox_LinkModel_CheckedChanged;
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(550, 125);
            base.Controls.Add(this.checkBox_LinkModel);
            base.Controls.Add(this.button_Add_Save);
            base.Controls.Add(this.button_Close);
            base.Controls.Add(this.button_Add_Send);
            base.Controls.Add(this.groupBox2);
            base.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            base.Icon = (Icon)resources.GetObject("$this.Icon");
            base.Name = "formChangeIPAddress";
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = "formChangeIPAddress";
            base.Load += this.formChangeIPAddress_Load;
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        private static string formID = "formChangeIPAddress";

        private LedPanel panel;

        private IContainer components = null;

        private GroupBox groupBox2;

        private TextBox textBox_IP_New;

        private TextBox textBox_IP_Old;

        private Label label_IP_New;

        private Label label_IP_Old;

        private Button button_Add_Save;

        private Button button_Close;

        private Button button_Add_Send;

        private CheckBox checkBox_LinkModel;
    }
}
