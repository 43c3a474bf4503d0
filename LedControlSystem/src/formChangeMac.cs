/*
 * A dialog for changing a panel's MAC address. Load shows the panel's MacNew and MacOld in two
 * boxes, and typing in the new box writes each valid address back to MacNew. Send builds a
 * SET_MACADDR command from MacNew, sends it and waits for any reply before copying MacNew into
 * MacOld. Save makes that copy without sending anything and closes the dialog. Load, Send and Save
 * all read the panel passed to the first constructor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using LedCommunication;
using LedControl;

namespace LedControlSystem
{
    public class formChangeMac : Form
    {
        /// <summary>
        /// Static, so every instance reads and writes the same ID, which starts as "formChangeMac".
        /// </summary>
        public static string FormID
        {
            get
            {
                return formChangeMac.formID;
            }
            set
            {
                formChangeMac.formID = value;
            }
        }

        public formChangeMac(LedPanel pPanel)
        {
            this.InitializeComponent();
            this.panel = pPanel;
            formMain.ML.NowFormID = formChangeMac.FormID;
            formMain.ML.Refresh(this);
        }

        public formChangeMac()
        {
            this.InitializeComponent();
        }

        private void formChangeMac_Load(object sender, EventArgs e)
        {
            this.textBox_MAC_New.Text = this.panel.MacNew;
            this.textBox_MAC_Old.Text = this.panel.MacOld;
        }

        private void textBox_MAC_New_TextChanged(object sender, EventArgs e)
        {
            TextBox boxMAC = (TextBox)sender;
            // Only typing updates the panel, so filling the box in Load leaves MacNew untouched.
            if (!boxMAC.Focused)
            {
                return;
            }
            string temp = formPanelEdit.FromStringToMac(boxMAC.Text.Trim());
            // An empty result from FromStringToMac means the text was not a valid MAC. MacNew
            // keeps its last valid value.
            if (temp == "")
            {
                boxMAC.ForeColor = Color.Red;
                return;
            }
            this.panel.MacNew = temp;
            boxMAC.ForeColor = Color.Black;
        }

        private void button_Add_Send_Click(object sender, EventArgs e)
        {
            // This is a plain string comparison, so both values must be in the same text form to
            // be recognised as equal.
            if (this.panel.MacNew == this.panel.MacOld)
            {
                MessageBox.Show(formMain.ML.GetStr("Net_NewMacisNewMac"));
                return;
            }
            // The payload is MacNew turned into bytes by LedCommUDP.getmacBytes. When the value
            // was typed, it is text that FromStringToMac accepted.
            byte[] pData_Cmds = LedProtocol.GetDataByCmdAndData(this.panel.Address, LedCmdType.SET_MACADDR, 0, LedCommUDP.getmacBytes(this.panel.MacNew));
            CommBase recSend = formSendData.GetSenderByPanel(this.panel, true);
            // A fresh list replaces anything already queued on the sender, so only this command
            // goes out.
            recSend.SendDataList = new List<byte[]>();
            recSend.SendDataList.Add(pData_Cmds);
            // Cleared first so an earlier reply cannot be mistaken for confirmation of this
            // command.
            recSend.ReciveDataList.Clear();
            recSend.SendByList();
            // Waits up to 50 polls of 100 ms, about 5 s, on the UI thread. Any reply counts as
            // success; otherwise the failure message is shown.
            int recivecnt = 50;
            while (recivecnt > 0)
            {
                recivecnt--;
                Thread.Sleep(100);
                if (recSend.ReciveDataList.Count > 0)
                {
                    // MacOld changes only after a reply arrives. Afterwards both fields match, so
                    // pressing Send again is refused by the equality check.
                    this.panel.MacOld = this.panel.MacNew;
                    MessageBox.Show(formMain.ML.GetStr("Net_MacChangeSuccessfuly"));
                    return;
                }
            }
            MessageBox.Show(formMain.ML.GetStr("Net_MacChangeFailed"));
        }

        private void button_Add_Save_Click(object sender, EventArgs e)
        {
            // Save records the new MAC as current without sending it to the controller.
            this.panel.MacOld = this.panel.MacNew;
            // Unlike Send, this does not compare the two addresses first. MacOld takes MacNew even
            // when they are already equal.
            base.Dispose();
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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(formChangeMac));
            this.button_Add_Save = new Button();
            this.button_Close = new Button();
            this.button_Add_Send = new Button();
            this.groupBox2 = new GroupBox();
            this.textBox_MAC_New = new TextBox();
            this.textBox_MAC_Old = new TextBox();
            this.label7 = new Label();
            this.label8 = new Label();
            this.groupBox2.SuspendLayout();
            base.SuspendLayout();
            this.button_Add_Save.Location = new Point(348, 72);
            this.button_Add_Save.Name = "button_Add_Save";
            this.button_Add_Save.Size = new Size(75, 23);
            this.button_Add_Save.TabIndex = 10;
            this.button_Add_Save.Text = "保存";
            this.button_Add_Save.UseVisualStyleBackColor = true;
            this.button_Add_Save.Click += this.button_Add_Save_Click;
            this.button_Close.Location = new Point(463, 73);
            this.button_Close.Name = "button_Close";
            this.button_Close.Size = new Size(75, 23);
            this.button_Close.TabIndex = 8;
            this.button_Close.Text = "确定";
            this.button_Close.UseVisualStyleBackColor = true;
            this.button_Close.Visible = false;
            this.button_Add_Send.Location = new Point(131, 73);
            this.button_Add_Send.Name = "button_Add_Send";
            this.button_Add_Send.Size = new Size(75, 23);
            this.button_Add_Send.TabIndex = 9;
            this.button_Add_Send.Text = "发送";
            this.button_Add_Send.UseVisualStyleBackColor = true;
            this.button_Add_Send.Click += this.button_Add_Send_Click;
            this.groupBox2.Controls.Add(this.textBox_MAC_New);
            this.groupBox2.Controls.Add(this.textBox_MAC_Old);
            this.groupBox2.Controls.Add(this.label7);
            this.groupBox2.Controls.Add(this.label8);
            this.groupBox2.Location = new Point(12, 12);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new Size(513, 55);
            this.groupBox2.TabIndex = 7;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "MAC地址";
            this.textBox_MAC_New.Location = new Point(386, 20);
            this.textBox_MAC_New.Name = "textBox_MAC_New";
            this.textBox_MAC_New.Size = new Size(121, 21);
            this.textBox_MAC_New.TabIndex = 13;
            this.textBox_MAC_New.TextChanged += this.textBox_MAC_New_TextChanged;
            this.textBox_MAC_Old.Enabled = false;
            this.textBox_MAC_Old.Location = new Point(147, 21);
            this.textBox_MAC_Old.Name = "textBox_MAC_Old";
            this.textBox_MAC_Old.Size = new Size(116, 21);
            this.textBox_MAC_Old.TabIndex = 11;
            this.label7.Location = new Point(268, 21);
            this.label7.Name = "label7";
            this.label7.Size = new Size(116, 20);
            this.label7.TabIndex = 10;
            this.label7.Text = "新MAC地址";
            this.label7.TextAlign = ContentAlignment.MiddleRight;
            this.label8.Location = new Point(29, 21);
            this.label8.Name = "label8";
            this.label8.Size = new Size(116, 21);
            this.label8.TabIndex = 9;
            this.label8.Text = "原MAC地址";
            this.label8.TextAlign = ContentAlignment.MiddleRight;
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(540, 111);
            base.Controls.Add(this.button_Add_Save);
            base.Controls.Add(this.button_Close);
            base.Controls.Add(this.button_Add_Send);
            base.Controls.Add(this.groupBox2);
            base.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            base.Icon = (Icon)resources.GetObject("$this.Icon");
            base.Name = "formChangeMac";
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = "formChangeMac";
            base.Load += this.formChangeMac_Load;
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            base.ResumeLayout(false);
        }

        private static string formID = "formChangeMac";

        private LedPanel panel;

        private IContainer components = null;

        private Button button_Add_Save;

        private Button button_Close;

        private Button button_Add_Send;

        private GroupBox groupBox2;

        private TextBox textBox_MAC_New;

        private TextBox textBox_MAC_Old;

        private Label label7;

        private Label label8;
    }
}
