/*
 * Main window of the tool. The constructor sets up one Ethernet panel whose IP comes from the
 * PanelIP setting, shows its address line and builds a sample page. Menu items open the device,
 * network, GPRS and effect-list dialogs, and those that can change the panel are followed by
 * ShowPanel to refresh the label. The page paints two sample elements into a preview and records
 * each one's painted area, so a click can pick an element for the editor. It also keeps the
 * background's speed, direction and colour.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Net;
using System.Windows.Forms;
using LedControl;
using LedResources;

namespace LedControlSystem
{
    /// <summary>
    /// 主窗体: holds the language table and the current panel, and opens each screen from its menu.
    /// </summary>
    public class formMain : Form
    {
        /// <summary>
        /// Shared by the whole process; the path is built from the program's base directory, so it
        /// does not depend on the current working directory.
        /// </summary>
        public static MultiLanguage ML = new MultiLanguage(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Language.xml"));

        private LedPanel panel = new LedPanel();

        public formMain()
        {
            this.InitializeComponent();
            this.panel.LedModel = LedModel.UDP口;
            this.panel.PortType = LedPortType.Ethernet;
            // IPAddress.Parse throws if PanelIP is missing or is not an IP address, so the window
            // fails to open. IPNew starts equal to IPOld, and both MAC fields start empty.
            this.panel.IPOld = IPAddress.Parse(ConfigurationManager.AppSettings["PanelIP"]);
            this.panel.IPNew = this.panel.IPOld;
            this.panel.MacOld = "";
            this.panel.MacNew = "";
            // ShowPanel must come after the panel setup because it reads Address, IPOld and
            // MacOld.
            this.ShowPanel();
            this.InitPage();
        }

        #region 当前页: a preview, ContentElementEditor for the clicked element, the background's parameters

        private PictureBox preview = new PictureBox { Location = new Point(12, 56), Size = new Size(459, 160), BackColor = Color.Black };
        private ContentElementEditor editor = new ContentElementEditor { Location = new Point(12, 222) };
        private LedContentElement[] elements = {
            new LedContentElement { X = 8, Y = 8, Content = "LED显示屏", HasRectang = true, RecWidth = 120, RecHeigth = 30 },
            new LedContentElement { X = 8, Y = 60, Content = "欢迎光临", Options = "欢迎光临|营业中|暂停营业", Color = Color.Green } };
        /// <summary>
        /// Holds each element's hit area, at the same index as in elements. Only preview_Paint
        /// fills it, so every area is empty until the first paint, and a click before then selects
        /// nothing.
        /// </summary>
        private RectangleF[] bounds = new RectangleF[2];
        /// <summary>
        /// The background's number and option ('^' list) by row index; row 0's colour is the preview's BackColor
        /// </summary>
        private string[] bgValues = { "", "5", "左移^左移^右移^上移^下移" };

        private void InitPage()
        {
            this.preview.Paint += this.preview_Paint;
            this.preview.MouseClick += this.preview_MouseClick;
            this.editor.UpdateParam += (t, s) => this.preview.Invalidate();
            this.editor.Refresh(this.elements[0], this.elements);
            this.Controls.AddRange(new Control[] { this.preview, this.editor });
            string[] names = { "背景颜色", "速度", "方向" };
            for (int i = 0; i < 3; i++)
            {
                // Row i uses enum value i, name i, stored value i and index i, so the enum's first
                // three values, names and bgValues must stay in the same order. Rows stack 22
                // pixels apart from y=366, so row 2 sits at y=410.
                MovieBackgroundParam row = new MovieBackgroundParam((MovieBackgroundParamType)i, names[i], this.bgValues[i], i) { Location = new Point(12, 366 + 22 * i) };
                row.UpdateParam += this.bg_UpdateParam;
                this.Controls.Add(row);
                // Only the colour row is set here, and its value comes from the preview's
                // BackColor rather than from bgValues[0].
                if (i == 0) row.SetColor(this.preview.BackColor);
            }
        }

        private void preview_Paint(object sender, PaintEventArgs e)
        {
            for (int i = 0; i < this.elements.Length; i++)
            {
                LedContentElement el = this.elements[i];
                // The flags are OR'd together: Bold plus Underline gives Bold | Underline, and no
                // flags gives Regular (0).
                FontStyle style = (el.Font_Bold ? FontStyle.Bold : 0) | (el.Font_Italic ? FontStyle.Italic : 0) | (el.Font_Underline ? FontStyle.Underline : 0) | (el.Font_Strikeout ? FontStyle.Strikeout : 0);
                using (Font font = new Font(el.Font_Name, el.Font_Size, style))
                using (SolidBrush brush = new SolidBrush(el.Color))
                {
                    e.Graphics.DrawString(el.Content, font, brush, el.X, el.Y);
                    // The hit area starts as the measured text size placed at the element's
                    // Location.
                    this.bounds[i] = new RectangleF(el.Location, e.Graphics.MeasureString(el.Content, font));
                }
                if (el.HasRectang)
                {
                    using (Pen pen = new Pen(el.Color)) e.Graphics.DrawRectangle(pen, el.X, el.Y, el.RecWidth, el.RecHeigth);
                    // With a frame, the hit area is the union of text and frame: text of 80x20
                    // inside a 120x30 frame at (8,8) gives (8,8,120,30).
                    this.bounds[i] = RectangleF.Union(this.bounds[i], new RectangleF(el.X, el.Y, el.RecWidth, el.RecHeigth));
                }
            }
        }

        private void preview_MouseClick(object sender, MouseEventArgs e)
        {
            // FindIndex returns the first match, so where areas overlap the earlier element wins.
            // A result of -1, meaning the click is outside every area, leaves the editor
            // unchanged.
            int i = Array.FindIndex(this.bounds, b => b.Contains(e.Location));
            if (i >= 0) this.editor.Refresh(this.elements[i], this.elements);
        }

        private void bg_UpdateParam(MovieBackgroundParamType pType, MovieBackgroundParam row, string pName, string value, int index)
        {
            if (pType != MovieBackgroundParamType.Color)
            {
                // Rows other than the colour row only store their new value at the row's index.
                this.bgValues[index] = value;
                return;
            }
            ColorDialog dialog = new ColorDialog { Color = this.preview.BackColor };
            // Cancelling the colour dialog leaves both the row and the preview colour unchanged.
            if (dialog.ShowDialog() != DialogResult.OK) return;
            row.SetColor(dialog.Color);
            this.preview.BackColor = dialog.Color;
        }

        #endregion

        private void ShowPanel()
        {
            // The dialogs close by disposing themselves, which leaves this window disabled under Mono.
            this.Enabled = true;
            this.label_Panel.Text = "地址: " + this.panel.Address + "    IP: " + this.panel.IPOld + "    MAC: " + this.panel.MacOld;
        }

        private void findDeviceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            formFindDeviceUDP form = new formFindDeviceUDP();
            // The search address comes from the FindDeviceAddress setting, and FindDeviceInfo is
            // handed this.panel; ShowPanel then shows the panel's fields afterwards.
            form.remoteEnd.Address = IPAddress.Parse(ConfigurationManager.AppSettings["FindDeviceAddress"]);
            form.FindDeviceInfo(this.panel);
            this.ShowPanel();
        }

        private void changeIPToolStripMenuItem_Click(object sender, EventArgs e)
        {
            new formChangeIPAddress(this.panel).ShowDialog();
            this.ShowPanel();
        }

        private void changeMacToolStripMenuItem_Click(object sender, EventArgs e)
        {
            new formChangeMac(this.panel).ShowDialog();
            this.ShowPanel();
        }

        private void wifiToolStripMenuItem_Click(object sender, EventArgs e)
        {
            new formConnectToWIFIV3().ShowDialog();
        }

        private void gprsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The super administrator of App.config logs in before the admin tool opens.
            if (!GprsAdministrator.API_AdminLogin(ConfigurationManager.AppSettings["GprsAdminName"], ConfigurationManager.AppSettings["GprsAdminPassword"]))
            {
                MessageBox.Show(GprsAdministrator.Message);
                return;
            }
            new formGPRSAdmin().ShowDialog();
        }

        private void effectListToolStripMenuItem_Click(object sender, EventArgs e)
        {
            new formAnimationListMaker().ShowDialog();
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
            this.menuStrip1 = new MenuStrip();
            this.findDeviceToolStripMenuItem = new ToolStripMenuItem();
            this.changeIPToolStripMenuItem = new ToolStripMenuItem();
            this.changeMacToolStripMenuItem = new ToolStripMenuItem();
            this.wifiToolStripMenuItem = new ToolStripMenuItem();
            this.gprsToolStripMenuItem = new ToolStripMenuItem();
            this.effectListToolStripMenuItem = new ToolStripMenuItem();
            this.label_Panel = new Label();
            this.menuStrip1.SuspendLayout();
            base.SuspendLayout();
            this.menuStrip1.Items.AddRange(new ToolStripItem[] {
            this.findDeviceToolStripMenuItem,
            this.changeIPToolStripMenuItem,
            this.changeMacToolStripMenuItem,
            this.wifiToolStripMenuItem,
            this.gprsToolStripMenuItem,
            this.effectListToolStripMenuItem});
            this.menuStrip1.Location = new Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new Size(640, 25);
            this.menuStrip1.TabIndex = 0;
            this.findDeviceToolStripMenuItem.Name = "findDeviceToolStripMenuItem";
            this.findDeviceToolStripMenuItem.Text = "寻找网络卡";
            this.findDeviceToolStripMenuItem.Click += this.findDeviceToolStripMenuItem_Click;
            this.changeIPToolStripMenuItem.Name = "changeIPToolStripMenuItem";
            this.changeIPToolStripMenuItem.Text = "修改IP地址";
            this.changeIPToolStripMenuItem.Click += this.changeIPToolStripMenuItem_Click;
            this.changeMacToolStripMenuItem.Name = "changeMacToolStripMenuItem";
            this.changeMacToolStripMenuItem.Text = "修改MAC地址";
            this.changeMacToolStripMenuItem.Click += this.changeMacToolStripMenuItem_Click;
            this.wifiToolStripMenuItem.Name = "wifiToolStripMenuItem";
            this.wifiToolStripMenuItem.Text = "连接WIFI";
            this.wifiToolStripMenuItem.Click += this.wifiToolStripMenuItem_Click;
            this.gprsToolStripMenuItem.Name = "gprsToolStripMenuItem";
            this.gprsToolStripMenuItem.Text = "GPRS管理";
            this.gprsToolStripMenuItem.Click += this.gprsToolStripMenuItem_Click;
            this.effectListToolStripMenuItem.Name = "effectListToolStripMenuItem";
            this.effectListToolStripMenuItem.Text = "特效列表";
            this.effectListToolStripMenuItem.Click += this.effectListToolStripMenuItem_Click;
            this.label_Panel.AutoSize = true;
            this.label_Panel.Location = new Point(12, 34);
            this.label_Panel.Name = "label_Panel";
            this.label_Panel.TabIndex = 1;
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(640, 480);
            base.Controls.Add(this.label_Panel);
            base.Controls.Add(this.menuStrip1);
            base.Icon = LedControlSystem.Properties.Resources.Icon1;
            base.MainMenuStrip = this.menuStrip1;
            base.Name = "formMain";
            this.Text = "LED显示屏控制系统";
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        private IContainer components = null;

        private MenuStrip menuStrip1;

        private ToolStripMenuItem findDeviceToolStripMenuItem;

        private ToolStripMenuItem changeIPToolStripMenuItem;

        private ToolStripMenuItem changeMacToolStripMenuItem;

        private ToolStripMenuItem wifiToolStripMenuItem;

        private ToolStripMenuItem gprsToolStripMenuItem;

        private ToolStripMenuItem effectListToolStripMenuItem;

        private Label label_Panel;
    }
}
