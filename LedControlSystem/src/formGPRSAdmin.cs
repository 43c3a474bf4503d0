/*
 * Runs an administrator console for a GPRS server, with every server call going through static
 * GprsAdministrator methods. Each call returns a bool or a JArray, and any detail lands in static
 * fields (Message, lastuserid, lastUsername, lastPassword, lastDeviceID) that the form reads right
 * after the call. The admin and user lists are rebuilt row by row from the returned JArray. The
 * outbound tab walks a fixed sequence: create a user, type a device code and press Enter, import,
 * bind, then print. Each step enables only the next button.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace LedControlSystem
{
    public partial class formGPRSAdmin : Form
    {
        /// <summary>
        /// Holds the page that ShowUser last requested; it is written before the fetch, so it
        /// changes even when the fetch returns null.
        /// </summary>
        private int nowuserpage = 0;

        public formGPRSAdmin()
        {
            InitializeComponent();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // Json.NET accepts the single-quoted names, and because the text is an array the
            // result is a JArray; o[1] is its second object.
            string j = "[{'a':'aaa','b':'bbb','c':'ccc'},{'a':'aacca','b':'bbccb','c':'ccccc'}," +
                "{'a':'aaa2','b':'bbb2','c':'ccc2'}]";
            JArray o = (JArray)JsonConvert.DeserializeObject(j);
            JObject o1 = (JObject)o[1];


        }

        private void button2_Click(object sender, EventArgs e)
        {
        }

        private void button4_Click(object sender, EventArgs e)
        {
            // Login credentials come from the GprsAdminName and GprsAdminPassword keys in
            // appSettings.
            GprsAdministrator.API_AdminLogin(ConfigurationManager.AppSettings["GprsAdminName"], ConfigurationManager.AppSettings["GprsAdminPassword"]);
        }

        private void formGPRSAdmin_Load(object sender, EventArgs e)
        {
            this.Icon = LedControlSystem.Properties.Resources.Icon1;
            // Non-super admins lose the admin page entirely rather than having it hidden, so any
            // page after it moves down one index.
            if (GprsAdministrator.Entity_IsSuper)
            {
                tab_Admin.Show();
            }
            else
            {
                tab_Device.TabPages.Remove(tab_Admin);
            }            
        }

////////////////////////////////////////////管理员功能
        private void newAdminToolStripMenuItem_Click(object sender, EventArgs e)
        {
            formGPRS_NewAdmin form = new formGPRS_NewAdmin();
            // The list is refetched only when the dialog reports that it created an admin.
            if (form.CreateNew()) ShowAdmin();
        }

        private void refreshListToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowAdmin();
        }

        /// <summary>
        /// Replaces the admin grid with the server's list and switches to the admin tab.
        /// </summary>
        private void ShowAdmin()
        {
 
            JArray array = GprsAdministrator.API_GetAdminList();
            // A null result leaves the existing rows untouched instead of clearing them.
            if (array == null) return;
            this.dataGridView_Admin.Rows.Clear();
            for (int i = 0; i < array.Count; i++)
            {
                DataGridViewRow newRow = new DataGridViewRow();
                newRow.CreateCells(this.dataGridView_Admin);
                // Cell order must match the grid's column order; every object must carry all seven
                // keys, or the null lookup throws from ToString.
                newRow.Cells[0].Value = array[i]["id"].ToString();
                newRow.Cells[1].Value = array[i]["username"].ToString();
                newRow.Cells[2].Value = array[i]["phoneNumber"].ToString();
                newRow.Cells[3].Value = array[i]["email"].ToString();
                newRow.Cells[4].Value = array[i]["address"].ToString();
                newRow.Cells[5].Value = array[i]["createdAt"].ToString();
                newRow.Cells[6].Value = array[i]["updatedAt"].ToString();
                this.dataGridView_Admin.Rows.Add(newRow);
            }
            // Selecting row 0 throws when the list is empty; the empty catch makes an empty list a
            // normal outcome.
            try
            {
                tab_Device.SelectedIndex = 2;
                this.dataGridView_Admin.Rows[0].Selected = true;
            }
            catch { }
        }

        private void editAdminToolStripMenuItem_Click(object sender, EventArgs e)
        {
            formGPRS_NewAdmin form = new formGPRS_NewAdmin();
            // Passes the selected row to the edit dialog; the grid is refreshed only when the
            // dialog returns true.
            if (form.Edit(dataGridView_Admin.CurrentRow)) ShowAdmin();
        }

        private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DeleteAdmin();
        }

        /// <summary>
        /// Deletes the selected admin after confirmation, reading the name from column 1 and the id
        /// from column 0. The try block means a missing current row or null cell ends the method
        /// silently.
        /// </summary>
        private void DeleteAdmin()
        {
            try
            {
                string name = dataGridView_Admin.CurrentRow.Cells[1].Value.ToString();
                if (MessageBox.Show("您确实要删除管理员" + name + "吗?此操作不可恢复!",
                    "警告", MessageBoxButtons.OKCancel) == DialogResult.OK)
                {
                    string id = dataGridView_Admin.CurrentRow.Cells[0].Value.ToString();
                    if (GprsAdministrator.API_RemoveAdmin(id))
                    {
                        // On success the row is removed locally rather than refetched, so the
                        // other rows keep their current values.
                        this.dataGridView_Admin.Rows.Remove(this.dataGridView_Admin.CurrentRow);
                        MessageBox.Show("删除成功");
                    }
                    else
                    {
                        MessageBox.Show("删除失败:" + GprsAdministrator.Message);
                    }
                }
            }
            catch
            {
            }
        }

        private void changeMyOwnPasswordToolStripMenuItem_Click_1(object sender, EventArgs e)
        {
            formGPRS_ChangePassword form = new formGPRS_ChangePassword();
            form.IsUser = false;
            // IsUser = false selects the administrator path of the dialog before ChangePassword is
            // called.
            form.ChangePassword("", "");
        }

        private void createUserToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (GprsAdministrator.API_CreateUser())
            {
                // API_CreateUser leaves the new account's id, name and password in static fields,
                // which are shown here.
                MessageBox.Show("ID:" + GprsAdministrator.lastuserid + ",UserName:" + GprsAdministrator.lastUsername +
                    ",Password:" + GprsAdministrator.lastPassword, "新用户创建成功", MessageBoxButtons.OK);
            }
            else
            {
                MessageBox.Show(GprsAdministrator.Message, "创建用户失败", MessageBoxButtons.OK);
            }
        }

        private void refreshUserListToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowUser(0);
        }

        /// <summary>
        /// Same rebuild pattern as ShowAdmin, but for one page of users; pPage goes to the server
        /// unchanged. The refresh menu always asks for page 0.
        /// </summary>
        private void ShowUser(int pPage)
        {
            nowuserpage = pPage;
            JArray array = GprsAdministrator.API_GetUserList(pPage);
            if (array == null) return;
            this.dataGridView_User.Rows.Clear();
            for (int i = 0; i < array.Count; i++)
            {
                DataGridViewRow newRow = new DataGridViewRow();
                newRow.CreateCells(this.dataGridView_User);
                newRow.Cells[0].Value = array[i]["id"].ToString();
                newRow.Cells[1].Value = array[i]["username"].ToString();
                newRow.Cells[2].Value = array[i]["password"].ToString();
                newRow.Cells[3].Value = array[i]["createdAt"].ToString();
                newRow.Cells[4].Value = array[i]["updatedAt"].ToString();
                this.dataGridView_User.Rows.Add(newRow);
            }
            try
            {
                // Switches to the user tab, then selects the first row; an empty list is absorbed
                // by the catch.
                tab_Device.SelectedIndex = 1;
                this.dataGridView_User.Rows[0].Selected = true;
            }
            catch { }
        }

        private void button_ImportDevice_Click(object sender, EventArgs e)
        {
            // The device code and model are trimmed. The user ID comes from the read-only box that
            // button2_NewUser filled, so import needs a created user first.
            if (GprsAdministrator.API_ImportDevice(this.textBox_DeviceCode.Text.Trim(),
                this.textBox_UserID.Text, this.comboBox_DeviceModel.Text.Trim()))
            {
                // The server-assigned device ID arrives through lastDeviceID; import then locks,
                // so the same code cannot be imported twice without restarting the sequence.
                textBox_DeviceID.Text = GprsAdministrator.lastDeviceID;
                button_ImportDevice.Enabled = false;
                button_BindDevice.Enabled = true;
                button_BindDevice.Focus();
            }
            else
            {
                MessageBox.Show(GprsAdministrator.Message);
            }
        }

        /// <summary>
        /// Attached to the device-code box: pressing Enter is what enables Import, which starts
        /// disabled.
        /// </summary>
        private void textBox_DeviceID_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                button_ImportDevice.Enabled = true;
                button_ImportDevice.Focus();
            }
        }

        private void button2_NewUser_Click(object sender, EventArgs e)
        {
            // First step of the outbound sequence: fill the user fields, disable this button until
            // printing resets it, and move focus to Import.
            if (GprsAdministrator.API_CreateUser())
            {
                textBox_UserID.Text = GprsAdministrator.lastuserid;
                textBox_NewUserName.Text = GprsAdministrator.lastUsername;
                textBox_NewUserPassword.Text = GprsAdministrator.lastPassword;
                button2_NewUser.Enabled = false;
                button_ImportDevice.Enabled = true;
                button_ImportDevice.Focus();
            }
            else
            {
                MessageBox.Show(GprsAdministrator.Message);
            }
        }

        private void button_BindDevice_Click(object sender, EventArgs e)
        {
            // Binds the user and device that the earlier steps produced, both read back from their
            // text boxes.
            if (GprsAdministrator.API_AdminBindDeviceToUser(textBox_UserID.Text.Trim(),
                textBox_DeviceID.Text.Trim()))
            {
                button_BindDevice.Enabled = false;
                button4_Print.Enabled = true;
                button4_Print.Focus();
                // Appends one comma-separated record (device ID, device code, user ID, name,
                // password, timestamp) to the log box. Slashes in the culture's date text become
                // dashes.
                richTextBox1.AppendText(textBox_DeviceID.Text + "," + textBox_DeviceCode.Text + "," +
                    textBox_UserID.Text + "," + textBox_NewUserName.Text + "," + textBox_NewUserPassword.Text +
                    "," + DateTime.Now.ToString().Replace("/", "-") + "\r\n");
            }
            else
            {
                MessageBox.Show(GprsAdministrator.Message);
            }
        }

        private void button4_Print_Click(object sender, EventArgs e)
        {
            // PrintTo as shown returns true, so each click clears every field and re-arms New
            // User, closing the sequence.
            if (PrintTo(""))
            {
                textBox_DeviceCode.Text = "";
                textBox_DeviceID.Text = "";
                textBox_NewUserName.Text = "";
                textBox_NewUserPassword.Text = "";
                textBox_UserID.Text = "";
                textBox_DeviceCode.Focus();
                button4_Print.Enabled = false;
                button2_NewUser.Enabled = true;
                button2_NewUser.Focus();
            }
        }

        private bool PrintTo(string pInfo)
        {
            return true;
        }

        private void bindDeviceToUserToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void adminGetDeviceListToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }

        private void bindDeviceToUserMenuToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }

        private void unbindToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The IDs come from the outbound tab's boxes, so this acts on whatever pair that
            // sequence last filled.
            GprsAdministrator.API_AdminUnbindDevice(textBox_UserID.Text.Trim(), textBox_DeviceID.Text.Trim());
        }

        private void adminUserToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Opened without nowUserID, unlike the double-click path below.
            formGPRS_UserDeviceList form = new formGPRS_UserDeviceList();
            form.ShowDialog();
        }

        private void Send_ToolStripMenuItem_Click(object sender, EventArgs e)
        {}

        private void dataGridView_User_DoubleClick(object sender, EventArgs e)
        {
            // Column 1 holds the username, and that value is what gets passed as nowUserID.
            string id = this.dataGridView_User.CurrentRow.Cells[1].Value.ToString();
            formGPRS_UserDeviceList form = new formGPRS_UserDeviceList();
            form.nowUserID = id;
            form.ShowDialog();
        }
    }
}
