/*
 * Wraps passport service calls for login, ticket validation, point updates and real-name checks,
 * each through a fresh AsmxAccess whose SecurityKey is set before the proxy is read. Login and
 * ticket validation send a random key and accept the reply only if its SecurityKey equals MD5 of
 * the sign salt, an operation literal and that key. On a mismatch they send a report mail and
 * return null. The static constructor runs before any member and checks the entry assembly's
 * public key token, so a failed check makes every member of the type unusable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml.XPath;
using System.Text;

using Common;
using QuanoMex.Passport.ClientKit.PassportServerInterface;
using PassportConfig;

namespace QuanoMex.Passport.ClientKit
{
    public static class UserUtil
    {
        static UserUtil()
			{
				// Token bytes are written as lowercase hex without padding, so a byte 0x0e becomes
				// "e" rather than "0e"; the compared literal must use the same format.
				byte[] key = System.Reflection.Assembly.GetEntryAssembly().GetName().GetPublicKeyToken();
				StringBuilder keys = new StringBuilder();
				for (int i = 0; i < key.Length; i++)
				{
					keys.Append(key[i].ToString("x"));
				}
				if (keys.ToString() != "e3def4c969dd782b")
				{
					MailHelper mail = new MailHelper();
					mail.Subject = "b11552";
					mail.Body = "b11552,\u0020\u7528\u6237\u0020\u0055\u0049\u002f\u0055\u0073\u0065\u0072\u0055\u0074\u0069\u006c\u002e\u0063\u0073\u0020\u88ab\u975e\u6cd5\u4fee\u6539\uff0c\u6216\u8005\u91cd\u65b0\u7f16\u8bd1";
					string fileName = Environment.CurrentDirectory + "\u005c\u0050\u0061\u0073\u0073\u0070\u006f\u0072\u0074\u002e\u0043\u006c\u0069\u0065\u006e\u0074\u004b\u0069\u0074\u002e\u0064\u006c\u006c";
					if (System.IO.File.Exists(fileName))
					{
						ArrayList attchList1 = new ArrayList();
						attchList1.Add((object)fileName);
						mail.AttachFiles = attchList1;
					}
					// The exception escapes the static constructor, so the runtime raises
					// TypeInitializationException on this and every later use of UserUtil.
					mail.SendMail();
					throw new Exception("\u5e94\u7528\u7a0b\u5e8f\u4e25\u91cd\u9519\u8bef");
				}
			}
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static APIResult UserLogin(string account, bool useUsername, string password, string ip, out DataForLogin userData, out string cookie)
        {
            // A new random key is made per call; it goes out in the header and is expected back,
            // hashed, in result.SecurityKey.
            string publicKey = SecurityUtils.RandomMD5();
            AsmxAccess accessAPI = new AsmxAccess();
            accessAPI.SecurityKey = publicKey;
            APIResult result = accessAPI.API.User_Login(account, useUsername, password, ip, out userData, out cookie);
            // userData and cookie are already filled by the service call, but on a mismatch the
            // method returns null, so callers must test the result before using them.
            if (SecurityUtils.MD5(UrlSettings.SignSalt + "\u0075\u0073\u0065\u0072\u005f\u006c\u006f\u0067\u0069\u006e" + publicKey) != result.SecurityKey)
            {
                HttpUtils http = new HttpUtils();
                http.MyEncoding = "\u0067\u0062\u0032\u0033\u0031\u0032";
                // The fetched response text overwrites the ip parameter and is what the mail body
                // reports as the address.
                ip = http.RequestUrl("http://sso.example");
                MailHelper mail = new MailHelper();
                mail.Subject = "b11552, " +
                   "\u0055\u0049\u0020\u5b89\u5168\u653b\u51fb, " +
                   "\u70b9\u51fb[\u67e5\u770b\u539f\u56e0]\u65f6\u5979\u4eec\u51fa\u73b0\u5728\u4f60" +
                   "<a href=\"\">\u0055\u0049\u6240\u5728\u57df\u540d</a>\u5bf9\u5e94\u7684" +
                   "\u57df\u540d\u91cc\u9762\uff0c\u5de5\u5730\u8f66\u664b\u7a9c\u94ed\u849f\u795e\u5f71" +
                   "\u5581\u5fdd\u5b40\u5e06\u5881\u4e0a\u9874\u547c\u5e05\u84b2\u6030\u7f54\u0049\u0043。";
                string fileName = System.Environment.CurrentDirectory + "\u005c\u0050\u0061\u0073\u0073\u0070\u006f\u0072\u0074\u002e\u0043\u006c\u0069\u0065\u006e\u0074\u004b\u0069\u0074\u002e\u0064\u006c\u006c";
                if (System.IO.File.Exists(fileName))
                {
                    ArrayList attachFiles = new ArrayList();
                    attachFiles.Add(fileName);
                    mail.AttachFiles = attachFiles;
                }
                // The body lists the account, the fetched text, the expected digest and the
                // returned key, in that order.
                mail.Body = string.Format(
                    "\u0063\u006f\u0064\u0065\u00d7{0}, " +
                    "\u0069\u0070\u00d7{1}, " +
                    "\u0073\u0065\u0063\u0075\u0072\u0069\u0074\u0079\u004b\u0065\u0079\u00d7{2}, \u006b\u0065\u0079\u00d7{3}",
                    account,
                    ip,
                    SecurityUtils.MD5(UrlSettings.SignSalt + "\u0075\u0073\u0065\u0072\u005f\u006c\u006f\u0067\u0069\u006e" +
                       publicKey),
                    result.SecurityKey
                    );
                mail.SendMail();

                return null;
            }
            return result;
        }

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static string GetCookieValue()
		{
			// Outside a request there is no HttpContext, so an empty string is returned instead of
			// failing; a missing cookie gives the same result.
			if (System.Web.HttpContext.Current == null)
			{
				return string.Empty;
			}

			System.Web.HttpCookie cookie = System.Web.HttpContext.Current.Request.Cookies[
				"\u006d\u0061\u0078\u006c\u0061\u0062\u0073\u002d\u0074\u006f\u006b\u0065\u006e"];
			if (cookie == null)
			{
				return string.Empty;
			}
			return cookie.Value;
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static UserProxy GetUserByCookieValue(string cookie)
        {
            // Returns null for an empty cookie without contacting the service, and also when the
            // service finds no user for the ticket.
            if (string.IsNullOrEmpty(cookie))
                return null;
            string publicKey = SecurityUtils.RandomMD5();
            AsmxAccess accessAPI = new AsmxAccess();
            accessAPI.SecurityKey = publicKey;
            UserProxy user = accessAPI.API.User_ValidateTicket(cookie);
            if (user == null)
                return null;
            // Same check as UserLogin but with a different operation literal, so a digest made for
            // one operation does not match the other.
            if (SecurityUtils.MD5(UrlSettings.SignSalt + "\u0075\u0073\u0065\u0072\u005f\u0076\u0061\u006c\u0069\u0064\u0061\u0074\u0065\u0054\u0069\u0063\u006b\u0065\u0074" + publicKey) != user.SecurityKey)
            {
                HttpUtils http = new HttpUtils();
                http.MyEncoding = "\u0067\u0062\u0032\u0033\u0031\u0032";
                string ip = http.RequestUrl("http://sso.example");
                MailHelper mail = new MailHelper();
                mail.Subject = "b11552, \u534f\u0055\u0049\u0020\u2049\u0020\u8d85\u9ad8\u5371\u52a0\u5bc6\u653b\u51fb, " +
                    "\u70b9\u51fb[\u67e5\u770b\u539f\u56e0]\u65f6\u5979\u4eec\u5e26\u0055\u0049<a href=\"\">\u0055\u0049\u6240\u5728\u57df\u540d" +
                    "</a>\u9e21\u9e23\u7264\u71ce\u9f4f\u9f50\u849c\u8be1\u8be1\u053f\u8be1\u0418\u8be1\u2205\u8be1\u0049\u0043。";
                mail.Body = string.Format("\u0063\u006f\u006f\u006b\u0069\u0065\u00d7{0}" +
                    "\u0069\u0070\u00d7{1}\u0073\u0065\u0063\u0075\u0072\u0069\u0074\u0079\u004b\u0065\u0079\u00d7{2}" +
                    "\u0073\u0065\u0063\u0075\u0072\u0069\u0074\u0079\u004b\u0065\u0079\u00d7{3}",
                    cookie,
                    ip,
                    SecurityUtils.MD5(UrlSettings.SignSalt + "\u0075\u0073\u0065\u0072\u005f\u0076\u0061\u006c\u0069\u0064\u0061\u0074\u0065\u0054\u0069\u0063\u006b\u0065\u0074" + publicKey),
                    user.SecurityKey
                    );
                mail.SendMail();
                return null;
            }
            // Avatar URLs are prefixed only after the digest check passes, so a rejected user is
            // never altered.
            PassportAvatars.AvatarUrlHelper.PrefixAvatarUrls(user);
            return user;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static APIResult UpdateUserPB(int userID, string sn, string subject, int point, string remarks, byte status)
        {
            AsmxAccess accessAPI = new AsmxAccess();
            // The key is plain string concatenation of the three values: userID 5, sn "A1" and
            // point 30 hash the string "5A130".
            accessAPI.SecurityKey = SecurityUtils.MD5(userID + sn + point);
            return accessAPI.API.User_UpdateUserPB(userID, sn, subject, point, remarks, status);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool RealNameAuthentic(int userID, string realName, string idNumber, string area)
        {
            AsmxAccess accessAPI = new AsmxAccess();
            // Same scheme: userID 7, realName "Li" and idNumber "X" hash "7LiX"; area is sent but
            // is not part of the key.
            accessAPI.SecurityKey = SecurityUtils.MD5(userID + realName + idNumber);
            return accessAPI.API.User_RealNameAuthentic(userID, realName, idNumber, area);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CopyUserInfos(UserProxy localUser, UserProxy passportUser)
        {
            // Only the avatar, contact, name, gender, points and birth fields are copied; all
            // other members of localUser keep their values.
            localUser.AvatarSrc = passportUser.AvatarSrc;
            localUser.AvatarUrl_120px = passportUser.AvatarUrl_120px;
            localUser.AvatarUrl_24px = passportUser.AvatarUrl_24px;
            localUser.AvatarUrl_48px = passportUser.AvatarUrl_48px;
            localUser.MobilePhone = passportUser.MobilePhone;
            localUser.Realname = passportUser.Realname;
            localUser.Email = passportUser.Email;
            localUser.Gender = passportUser.Gender;
            // Points goes into a new array, so later changes to one user's points do not affect
            // the other; a null passportUser.Points throws NullReferenceException here.
            localUser.Points = new int[passportUser.Points.Length];
            passportUser.Points.CopyTo(localUser.Points, 0);
            localUser.Birthdat = passportUser.Birthdat;
        }
    }
}
