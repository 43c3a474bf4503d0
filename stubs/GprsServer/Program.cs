using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GprsServer
{
    /// <summary>
    /// Stands in for the GPRS server that commands the LED cards with a GPRS modem: only the part
    /// that GprsAdministrator (formGPRSAdmin) uses, administrators, users and devices, kept in memory
    /// and seeded with the super administrator sa / gprs (id 1). Start:
    ///   mono stubs/GprsServer/bin/Release/net48/GprsServer.exe [http://127.0.0.1:18080/]
    /// Each request is POST &lt;path&gt; with a JSON object; all but admin/login carry the Token header
    /// that admin/login answered. The answer is 200 with JSON, or an error status with
    /// {"message": text}. Paths: admin/login {username, password} -> {token, isSuper}; admin/list,
    /// admin/create {username, password, phoneNumber, email, address}, admin/update {id, the same
    /// but password}, admin/remove {id} (these four for the super administrator only);
    /// admin/password {oldPassword, newPassword}; user/create -> {id, username, password, createdAt,
    /// updatedAt}; user/list {page} (20 a page); user/devices {username}; device/import
    /// {deviceCode, userId, model} -> {id, ...}; device/bind, device/unbind {userId, deviceId}.
    /// One line per request goes to stdout; it runs until it is killed.
    /// </summary>
    class Program
    {
        class Fail : Exception
        {
            public int Status;
            public Fail(int status, string message) : base(message) { Status = status; }
        }

        static readonly JArray admins = new JArray(), users = new JArray(), devices = new JArray();
        // Passwords by administrator id, and the administrator id of each login token.
        static readonly Dictionary<string, string> passwords = new Dictionary<string, string>(), tokens = new Dictionary<string, string>();
        static int lastAdmin, lastUser, lastDevice;
        static readonly Random random = new Random();

        static void Main(string[] args)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(args.Length > 0 ? args[0] : "http://127.0.0.1:18080/");
            listener.Start();
            AddAdmin(JObject.FromObject(new { username = "sa", password = "gprs" }));
            Console.WriteLine("GPRS server stand-in on " + listener.Prefixes.First());
            while (true)
            {
                HttpListenerContext ctx = listener.GetContext();
                string path = ctx.Request.Url.AbsolutePath.Trim('/'), body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
                JToken answer;
                int status = 200;
                try
                {
                    answer = Handle(path, JObject.Parse(body), ctx.Request.Headers["Token"]);
                }
                catch (Exception e)
                {
                    status = e is Fail ? ((Fail)e).Status : 400;
                    answer = new JObject { ["message"] = e.Message };
                }
                string text = answer.ToString(Formatting.None);
                Console.WriteLine(ctx.Request.HttpMethod + " /" + path + " " + body + " -> " + status + " " + text);
                byte[] bytes = Encoding.UTF8.GetBytes(text);
                ctx.Response.StatusCode = status;
                ctx.Response.ContentType = "application/json; charset=utf-8";
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
        }

        static string Now() { return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"); }

        static JObject Find(JArray list, JToken id, string what)
        {
            JObject o = (JObject)list.FirstOrDefault(x => (string)x["id"] == (string)id);
            if (o == null) throw new Fail(404, what + "不存在");
            return o;
        }

        // Name checks shared by admin/create and admin/update; `self` is the administrator edited.
        static void CheckName(JObject q, JToken self)
        {
            if (string.IsNullOrWhiteSpace((string)q["username"])) throw new Fail(400, "名称不能为空");
            if (admins.Any(a => (string)a["username"] == (string)q["username"] && a != self)) throw new Fail(409, "管理员已存在");
        }

        static JObject AddAdmin(JObject q)
        {
            CheckName(q, null);
            if (string.IsNullOrEmpty((string)q["password"])) throw new Fail(400, "密码不能为空");
            JObject a = new JObject { ["id"] = ++lastAdmin, ["username"] = q["username"], ["phoneNumber"] = q["phoneNumber"] ?? "",
                ["email"] = q["email"] ?? "", ["address"] = q["address"] ?? "", ["createdAt"] = Now(), ["updatedAt"] = Now() };
            passwords[(string)a["id"]] = (string)q["password"];
            admins.Add(a);
            return a;
        }

        static JToken Handle(string path, JObject q, string token)
        {
            string me;
            if (path == "admin/login")
            {
                JToken a = admins.FirstOrDefault(x => (string)x["username"] == (string)q["username"]);
                if (a == null || passwords[(string)a["id"]] != (string)q["password"]) throw new Fail(401, "用户名或密码错误");
                tokens[token = Guid.NewGuid().ToString("N")] = (string)a["id"];
                return new JObject { ["token"] = token, ["isSuper"] = (int)a["id"] == 1 };
            }
            if (token == null || !tokens.TryGetValue(token, out me) || !admins.Any(a => (string)a["id"] == me)) throw new Fail(401, "请先登录");
            if (path.StartsWith("admin/") && path != "admin/password" && me != "1") throw new Fail(403, "需要超级管理员权限");
            JObject user, device;
            switch (path)
            {
                case "admin/list":
                    return admins;
                case "admin/create":
                    return AddAdmin(q);
                case "admin/update":
                    JObject admin = Find(admins, q["id"], "管理员");
                    CheckName(q, admin);
                    foreach (string key in new[] { "username", "phoneNumber", "email", "address" }) admin[key] = q[key] ?? "";
                    admin["updatedAt"] = Now();
                    return admin;
                case "admin/remove":
                    admin = Find(admins, q["id"], "管理员");
                    if ((string)admin["id"] == "1") throw new Fail(403, "不能删除超级管理员");
                    admin.Remove();
                    return new JObject();
                case "admin/password":
                    if (passwords[me] != (string)q["oldPassword"]) throw new Fail(400, "原密码错误");
                    if (string.IsNullOrEmpty((string)q["newPassword"])) throw new Fail(400, "新密码不能为空");
                    passwords[me] = (string)q["newPassword"];
                    return new JObject();
                case "user/create":
                    user = new JObject { ["id"] = ++lastUser, ["username"] = "U" + (100000 + lastUser), ["password"] = random.Next(100000, 1000000).ToString(),
                        ["createdAt"] = Now(), ["updatedAt"] = Now() };
                    users.Add(user);
                    return user;
                case "user/list":
                    return new JArray(users.Skip(20 * (int)q["page"]).Take(20));
                case "user/devices":
                    user = (JObject)users.FirstOrDefault(u => (string)u["username"] == (string)q["username"]);
                    if (user == null) throw new Fail(404, "用户不存在");
                    return new JArray(devices.Where(d => (string)d["userId"] == (string)user["id"]));
                case "device/import":
                    // userId names the user the device is shipped to; device/bind makes the binding.
                    string code = (string)q["deviceCode"];
                    if (string.IsNullOrWhiteSpace(code)) throw new Fail(400, "设备号不能为空");
                    if (devices.Any(d => (string)d["deviceCode"] == code)) throw new Fail(409, "设备号已导入: " + code);
                    device = new JObject { ["id"] = ++lastDevice, ["deviceCode"] = code, ["model"] = q["model"], ["userId"] = null, ["createdAt"] = Now() };
                    devices.Add(device);
                    return device;
                case "device/bind":
                case "device/unbind":
                    user = Find(users, q["userId"], "用户");
                    device = Find(devices, q["deviceId"], "设备");
                    bool bind = path == "device/bind";
                    if (bind && device["userId"].Type != JTokenType.Null) throw new Fail(409, "设备已绑定用户 " + device["userId"]);
                    if (!bind && (string)device["userId"] != (string)user["id"]) throw new Fail(409, "设备没有绑定到该用户");
                    device["userId"] = bind ? user["id"] : null;
                    return device;
            }
            throw new Fail(404, "没有这个接口: " + path);
        }
    }
}
