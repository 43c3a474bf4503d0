/*
 * Drives the GPRS administration forms as a user would, without real input. Private handlers are
 * invoked by name through Reflect's Click, Call and Get, and text boxes are filled directly. Modal
 * runs any action that opens a modal window and answers those windows. Login state lives in
 * GprsAdministrator's static members, so each test logs in first, and later API calls act for
 * whoever logged in last. Names and device codes come from New, so repeated runs against the same
 * server never clash, and the last* members carry IDs and passwords from one API call to the next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using LedControlSystem;
using Xunit;
using static Tests.Reflect;

namespace Tests
{
    /// <summary>
    /// The GPRS admin tool against stubs/GprsServer, which tests/run.sh starts at App.config's
    /// GprsServer address. Handlers are called by reflection; dialogs and message boxes, which block,
    /// are answered by Modal.
    /// </summary>
    public class GprsTests
    {
        /// <summary>
        /// Fills the form's named TextBox directly; the handlers clicked afterwards read it from
        /// there.
        /// </summary>
        static void Enter(Form f, string box, string text) { Get<TextBox>(f, box).Text = text; }

        /// <summary>
        /// Reads column c of every row as a string. The cast throws if a cell holds any other type,
        /// and a null cell gives null.
        /// </summary>
        static List<string> Column(DataGridView grid, int c)
        {
            return grid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[c].Value).ToList();
        }

        /// <summary>
        /// Finds the one row whose column 1, the name column in both grids, equals name; Single
        /// throws on none or several. Making it the current cell selects it, and the edit, delete
        /// and double-click handlers then act on that row.
        /// </summary>
        static DataGridViewRow Row(DataGridView grid, string name)
        {
            DataGridViewRow row = grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[1].Value == name);
            grid.CurrentCell = row.Cells[0];
            return row;
        }

        /// <summary>
        /// Prefix plus the first eight hex digits of a new GUID, e.g. "admin" + "3f2a9c1b", so each
        /// run creates names the server has not seen.
        /// </summary>
        static string New(string prefix) { return prefix + Guid.NewGuid().ToString("N").Substring(0, 8); }

        // Runs act; meanwhile a timer hands each window that opens to the next step, run from the
        // window's own message loop. Message boxes, and dialogs once the steps are used up, are
        // closed with OK. Returns each message box's text and each dialog's name, in order.
        static List<string> Modal(Action act, params Action<Form>[] steps)
        {
            List<string> shown = new List<string>();
            // Windows already open before act, such as a form under test, are marked done so the
            // timer never takes them for new ones.
            HashSet<Form> done = new HashSet<Form>(Application.OpenForms.Cast<Form>());
            int next = 0;
            // A Windows Forms timer ticks on the UI thread. While act is blocked inside ShowDialog
            // or a message box, that window's modal loop keeps dispatching these ticks.
            using (Timer timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    // done.Add is false for a form seen before, so each visible window is handled
                    // exactly once, in the order it is found.
                    Form f = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.Visible && done.Add(x));
                    if (f == null) return;
                    // Only message box forms have a private msgbox_text field. Its presence
                    // decides whether the window is recorded by its text or by its Name.
                    FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    shown.Add(text == null ? f.Name : (string)text.GetValue(f));
                    // Dialogs take the steps in order. Message boxes, and dialogs arriving after
                    // the last step, get DialogResult OK, which closes a modal window.
                    Action<Form> step = text == null && next < steps.Length ? steps[next++] : x => x.DialogResult = DialogResult.OK;
                    // BeginInvoke runs the step from the message loop after this handler returns,
                    // rather than inside it. The timer must tick again to close any message box
                    // the step itself opens.
                    f.BeginInvoke(step, f);
                };
                timer.Start();
                // act returns only after every modal window it opened has closed, so shown is
                // complete when the timer is disposed.
                act();
            }
            return shown;
        }

        [Fact]
        public void LoginFromFormMainThenAFailedLoginEndsIt()
        {
            // With no steps, the admin dialog opened from the menu is closed with OK; afterwards
            // the static login state shows a super administrator.
            using (formMain main = new formMain())
                Assert.Equal(new[] { "formGPRSAdmin" }, Modal(() => Click(main, "gprsToolStripMenuItem_Click")));
            Assert.True(GprsAdministrator.Entity_IsSuper);
            Assert.NotNull(GprsAdministrator.API_GetAdminList());
            // A failed login does not leave the earlier session in place. The super flag drops,
            // and the next API call returns null and sets its own Message.
            Assert.False(GprsAdministrator.API_AdminLogin("sa", "wrong"));
            Assert.Equal("用户名或密码错误", GprsAdministrator.Message);
            Assert.False(GprsAdministrator.Entity_IsSuper);
            Assert.Null(GprsAdministrator.API_GetAdminList());
            Assert.Equal("请先登录", GprsAdministrator.Message);
        }

        [Fact]
        public void AdministratorsAreListedCreatedEditedAndDeleted()
        {
            Assert.True(GprsAdministrator.API_AdminLogin("sa", "gprs"));
            string name = New("admin");
            using (formGPRSAdmin form = new formGPRSAdmin())
            {
                form.Show();
                DataGridView grid = Get<DataGridView>(form, "dataGridView_Admin");
                // Refreshing lists administrators with sa first, and the administrator tab is
                // selected for a super administrator.
                Click(form, "refreshListToolStripMenuItem_Click");
                Assert.Equal("sa", grid.Rows[0].Cells[1].Value);
                Assert.Same(Get<TabPage>(form, "tab_Admin"), Get<TabControl>(form, "tab_Device").SelectedTab);
                // The step presses OK on the empty dialog, which shows a message box recorded
                // after the dialog's name. It then fills name and password and presses OK again,
                // which closes the dialog.
                Assert.Equal(new[] { "formGPRS_NewAdmin", "名称不能为空" }, Modal(() => Click(form, "newAdminToolStripMenuItem_Click"), f =>
                {
                    Click(f, "button_OK_Click");
                    Enter(f, "textBox_Name", name);
                    Enter(f, "textBox_Password", "pw");
                    Click(f, "button_OK_Click");
                }));
                // Selecting the new row first makes the edit dialog open on it.
                Row(grid, name);
                string filled = null;
                // The step records the name the edit dialog was filled with, changes only the
                // phone and confirms; the grid then shows the phone in column 2.
                Modal(() => Click(form, "editAdminToolStripMenuItem_Click"), f =>
                {
                    filled = Get<TextBox>(f, "textBox_Name").Text;
                    Enter(f, "textBox_Phone", "13800000000");
                    Click(f, "button_OK_Click");
                });
                Assert.Equal(name, filled);
                Assert.Equal("13800000000", Row(grid, name).Cells[2].Value);
                // Delete shows a confirmation naming the administrator, answered with OK, then a
                // result box. The row disappears both from the grid and from the server's list.
                Assert.Equal(new[] { "您确实要删除管理员" + name + "吗?此操作不可恢复!", "删除成功" }, Modal(() => Click(form, "deleteToolStripMenuItem_Click")));
                Assert.DoesNotContain(name, Column(grid, 1));
                Assert.DoesNotContain(name, GprsAdministrator.API_GetAdminList().Select(a => (string)a["username"]));
                // With sa selected, delete is confirmed but refused: the second box reports the
                // failure and sa stays in the first row.
                Row(grid, "sa");
                Assert.Equal("删除失败:不能删除超级管理员", Modal(() => Click(form, "deleteToolStripMenuItem_Click"))[1]);
                Assert.Equal("sa", grid.Rows[0].Cells[1].Value);
            }
        }

        [Fact]
        public void UsersAreCreatedListedAndOpenTheirDeviceLists()
        {
            Assert.True(GprsAdministrator.API_AdminLogin("sa", "gprs"));
            using (formGPRSAdmin form = new formGPRSAdmin())
            {
                form.Show();
                // Creating a user shows exactly one box. Its text is built from the new user's ID,
                // name and password as lastuserid, lastUsername and lastPassword hold them.
                List<string> shown = Modal(() => Click(form, "createUserToolStripMenuItem_Click"));
                string user = GprsAdministrator.lastUsername, code = New("D");
                Assert.Equal("ID:" + GprsAdministrator.lastuserid + ",UserName:" + user + ",Password:" + GprsAdministrator.lastPassword, shown.Single());
                // A device is imported under that user and bound through the API, so the forms
                // below have exactly one device to list.
                Assert.True(GprsAdministrator.API_ImportDevice(code, GprsAdministrator.lastuserid, "ZH-G0"));
                Assert.True(GprsAdministrator.API_AdminBindDeviceToUser(GprsAdministrator.lastuserid, GprsAdministrator.lastDeviceID));
                Click(form, "refreshUserListToolStripMenuItem_Click");
                Row(Get<DataGridView>(form, "dataGridView_User"), user);
                List<string> codes = null, typed = null;
                // Double-clicking the selected user opens a device list dialog; the step copies
                // its codes and closes it with Close rather than OK.
                Modal(() => Click(form, "dataGridView_User_DoubleClick"), f => { codes = Column(Get<DataGridView>(f, "dataGridView_Device"), 1); f.Close(); });
                Assert.Equal(new[] { code }, codes);
                // The admin-user dialog reaches the same list by typing the user name and
                // querying.
                Modal(() => Click(form, "adminUserToolStripMenuItem_Click"), f =>
                {
                    Enter(f, "textBox_User", user);
                    Click(f, "button_Query_Click");
                    typed = Column(Get<DataGridView>(f, "dataGridView_Device"), 1);
                    f.Close();
                });
                Assert.Equal(new[] { code }, typed);
            }
        }

        [Fact]
        public void DeviceShippingRunsStepByStep()
        {
            Assert.True(GprsAdministrator.API_AdminLogin("sa", "gprs"));
            string code = New("D");
            using (formGPRSAdmin form = new formGPRSAdmin())
            {
                form.Show();
                // In the shipping flow each step enables the next one. Creating a new user fills
                // the name and ID boxes and disables its own button.
                Click(form, "button2_NewUser_Click");
                string user = Get<TextBox>(form, "textBox_NewUserName").Text, id = Get<TextBox>(form, "textBox_UserID").Text;
                Assert.Equal(GprsAdministrator.lastUsername, user);
                Assert.False(Get<Button>(form, "button2_NewUser").Enabled);
                Enter(form, "textBox_DeviceCode", code);
                // The KeyDown handler is called directly with Enter, which enables the import
                // button.
                Call(form, "textBox_DeviceID_KeyDown", null, new KeyEventArgs(Keys.Enter));
                Assert.True(Get<Button>(form, "button_ImportDevice").Enabled);
                // Index 1 picks the model stored as "ZH-G1", which is checked against the server
                // below.
                Get<ComboBox>(form, "comboBox_DeviceModel").SelectedIndex = 1;
                Click(form, "button_ImportDevice_Click");
                string device = Get<TextBox>(form, "textBox_DeviceID").Text;
                Assert.Equal(GprsAdministrator.lastDeviceID, device);
                Assert.True(Get<Button>(form, "button_BindDevice").Enabled);
                Click(form, "button_BindDevice_Click");
                Assert.True(Get<Button>(form, "button4_Print").Enabled);
                // The shipping log gains a comma-separated record of device ID, code, user ID,
                // user name and password.
                Assert.Contains(device + "," + code + "," + id + "," + user + "," + GprsAdministrator.lastPassword + ",", Get<RichTextBox>(form, "richTextBox1").Text);
                Assert.Equal("ZH-G1", (string)GprsAdministrator.API_GetUserDeviceList(user).Single()["model"]);
                // Print resets the flow: the five boxes are emptied and a new user can be created
                // again.
                Click(form, "button4_Print_Click");
                Assert.All(new[] { "textBox_DeviceCode", "textBox_DeviceID", "textBox_NewUserName", "textBox_NewUserPassword", "textBox_UserID" }, b => Assert.Equal("", Get<TextBox>(form, b).Text));
                Assert.True(Get<Button>(form, "button2_NewUser").Enabled);
                // Importing the same code a second time is refused with a single box naming the
                // code.
                Enter(form, "textBox_DeviceCode", code);
                Assert.Equal(new[] { "设备号已导入: " + code }, Modal(() => Click(form, "button_ImportDevice_Click")));
            }
        }

        [Fact]
        public void OwnPasswordIsChangedAndTheNewOneLogsIn()
        {
            // A fresh non-super administrator with password "old" is logged in, so the dialog
            // changes that account's password.
            string name = New("pw");
            Assert.True(GprsAdministrator.API_AdminLogin("sa", "gprs"));
            Assert.True(GprsAdministrator.API_CreateAdmin(name, "old", "", "", ""));
            Assert.True(GprsAdministrator.API_AdminLogin(name, "old"));
            Assert.False(GprsAdministrator.Entity_IsSuper);
            // The form is never shown; its menu handler opens the password dialog. The step
            // presses OK three times: with mismatched new passwords, with a wrong old password,
            // then with all fields correct, each producing one message box in order.
            Assert.Equal(new[] { "formGPRS_ChangePassword", "两次输入的新密码不一致", "原密码错误", "密码修改成功" },
                Modal(() => Click(new formGPRSAdmin(), "changeMyOwnPasswordToolStripMenuItem_Click_1"), f =>
                {
                    Enter(f, "textBox_Old", "old");
                    Enter(f, "textBox_New", "new");
                    Enter(f, "textBox_New2", "neu");
                    Click(f, "button_OK_Click");
                    Enter(f, "textBox_New2", "new");
                    Enter(f, "textBox_Old", "bad");
                    Click(f, "button_OK_Click");
                    Enter(f, "textBox_Old", "old");
                    Click(f, "button_OK_Click");
                }));
            // Afterwards only the new password logs in.
            Assert.False(GprsAdministrator.API_AdminLogin(name, "old"));
            Assert.True(GprsAdministrator.API_AdminLogin(name, "new"));
        }

        [Fact]
        public void AnOrdinaryAdministratorHasNoAdministratorTab()
        {
            string name = New("adm");
            Assert.True(GprsAdministrator.API_AdminLogin("sa", "gprs"));
            Assert.True(GprsAdministrator.API_CreateAdmin(name, "pw", "", "", ""));
            // Logged in as an ordinary administrator, the form drops the administrator tab from
            // the tab control altogether.
            Assert.True(GprsAdministrator.API_AdminLogin(name, "pw"));
            using (formGPRSAdmin form = new formGPRSAdmin())
            {
                form.Show();
                Assert.DoesNotContain(Get<TabPage>(form, "tab_Admin"), Get<TabControl>(form, "tab_Device").TabPages.Cast<TabPage>());
            }
        }

        [Fact]
        public void UnbindFreesTheDeviceOnScreenFromTheUserOnScreen()
        {
            Assert.True(GprsAdministrator.API_AdminLogin("sa", "gprs"));
            Assert.True(GprsAdministrator.API_CreateUser());
            Assert.True(GprsAdministrator.API_ImportDevice(New("D"), GprsAdministrator.lastuserid, "ZH-G0"));
            Assert.True(GprsAdministrator.API_AdminBindDeviceToUser(GprsAdministrator.lastuserid, GprsAdministrator.lastDeviceID));
            // The form is never shown; the unbind handler takes its user and device IDs from the
            // two text boxes.
            formGPRSAdmin form = new formGPRSAdmin();
            Enter(form, "textBox_UserID", GprsAdministrator.lastuserid);
            Enter(form, "textBox_DeviceID", GprsAdministrator.lastDeviceID);
            Click(form, "unbindToolStripMenuItem_Click");
            // The user's device list comes back empty.
            Assert.Empty(GprsAdministrator.API_GetUserDeviceList(GprsAdministrator.lastUsername));
        }
    }
}
