/*
 * Handles admin, user and device calls against the GPRS server, all through Post, which turns
 * every failure into null plus a text in Message. API_AdminLogin must succeed first: it stores the
 * token that every later Post sends, and it sets Entity_IsSuper. API_CreateUser and
 * API_ImportDevice keep their answers in the last* fields for the caller to read afterwards.
 */
using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LedControlSystem
{
    /// <summary>
    /// Client of the GPRS server at App.config's GprsServer. Each call POSTs a JSON object to a path
    /// under that address, with the token of the last login in the Token header; the server answers
    /// with JSON, or with an error status and {"message": text}. A failed call leaves the server's
    /// text, or the connection's, in Message and returns false or null.
    /// </summary>
    public static class GprsAdministrator
    {
        /// <summary>
        /// Set only by API_AdminLogin; it is false after a failed login.
        /// </summary>
        public static bool Entity_IsSuper;

        public static string Message = "";

        // What API_CreateUser and API_ImportDevice answered last.
        public static string lastuserid, lastUsername, lastPassword, lastDeviceID;

        /// <summary>
        /// Stays empty until a login succeeds, so calls made before that send an empty Token
        /// header.
        /// </summary>
        private static string token = "";

        private static JToken Post(string path, object body)
        {
            try
            {
                using (WebClient web = new WebClient { Encoding = Encoding.UTF8 })
                {
                    web.Headers["Content-Type"] = "application/json";
                    web.Headers["Token"] = token;
                    return JToken.Parse(web.UploadString(ConfigurationManager.AppSettings["GprsServer"] + path, JsonConvert.SerializeObject(body)));
                }
            }
            catch (WebException ex) when (ex.Response != null)
            {
                // An error status with a body puts the server's "message" field into Message.
                using (StreamReader reader = new StreamReader(ex.Response.GetResponseStream(), Encoding.UTF8))
                    Message = (string)JObject.Parse(reader.ReadToEnd())["message"];
            }
            catch (Exception ex)
            {
                Message = ex.Message;
            }
            // Every failure ends here. Message is not cleared on success, so it keeps the text of
            // the last failure.
            return null;
        }

        /// <summary>A failed login also ends the earlier one.</summary>
        public static bool API_AdminLogin(string name, string password)
        {
            JToken answer = Post("admin/login", new { username = name, password });
            // On failure the token is cleared, so later calls run without a login until the next
            // successful API_AdminLogin.
            token = answer == null ? "" : (string)answer["token"];
            // The && order reads isSuper only from a successful answer.
            Entity_IsSuper = answer != null && (bool)answer["isSuper"];
            return answer != null;
        }

        public static bool API_AdminChangePassword(string oldPassword, string newPassword)
        {
            return Post("admin/password", new { oldPassword, newPassword }) != null;
        }

        public static JArray API_GetAdminList()
        {
            // A failed call and an answer that is not a JSON array both give null.
            return Post("admin/list", new { }) as JArray;
        }

        public static bool API_CreateAdmin(string username, string password, string phoneNumber, string email, string address)
        {
            return Post("admin/create", new { username, password, phoneNumber, email, address }) != null;
        }

        public static bool API_UpdateAdmin(string id, string username, string phoneNumber, string email, string address)
        {
            return Post("admin/update", new { id, username, phoneNumber, email, address }) != null;
        }

        public static bool API_RemoveAdmin(string id)
        {
            return Post("admin/remove", new { id }) != null;
        }

        public static bool API_CreateUser()
        {
            // The body is empty because the server picks the id, name and password. On failure the
            // last* fields keep their earlier values.
            JToken user = Post("user/create", new { });
            if (user == null) return false;
            lastuserid = (string)user["id"];
            lastUsername = (string)user["username"];
            lastPassword = (string)user["password"];
            return true;
        }

        /// <summary>Page 0 is the first 20 users.</summary>
        public static JArray API_GetUserList(int page)
        {
            return Post("user/list", new { page }) as JArray;
        }

        public static JArray API_GetUserDeviceList(string username)
        {
            return Post("user/devices", new { username }) as JArray;
        }

        public static bool API_ImportDevice(string deviceCode, string userId, string model)
        {
            JToken device = Post("device/import", new { deviceCode, userId, model });
            if (device == null) return false;
            // Only the id is kept; the rest of the answer is dropped.
            lastDeviceID = (string)device["id"];
            return true;
        }

        public static bool API_AdminBindDeviceToUser(string userId, string deviceId)
        {
            return Post("device/bind", new { userId, deviceId }) != null;
        }

        public static bool API_AdminUnbindDevice(string userId, string deviceId)
        {
            return Post("device/unbind", new { userId, deviceId }) != null;
        }
    }
}
