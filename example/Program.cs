/*
 * Runs the passport calls in a fixed order: login yields a ticket, the ticket is validated to get
 * the user, and points and real-name authentication are attempted only when a user comes back.
 * Each call uses a fresh service proxy. Calls that change data sign with the MD5 of their own
 * arguments; reads sign with a random MD5.
 */
using System;
using Common;
using QuanoMex.Passport.ClientKit;
using QuanoMex.Passport.ClientKit.PassportServerInterface;

namespace Example
{
    /// <summary>
    /// Signs an account in, reads its user back, adds points and asks for real-name authentication
    /// through AsmxAccess, then asks UserUtil, whose licence check answers last.
    /// Usage: Example.exe ACCOUNT PASSWORD
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.WriteLine("usage: Example.exe ACCOUNT PASSWORD");
                return 2;
            }
            string account = args[0];
            DataForLogin userData;
            string ticket;
            // The password is sent only here; the ticket that comes back may be null, and every
            // later call carries it as is.
            Api(SecurityUtils.RandomMD5()).User_Login(account, true, args[1], "127.0.0.1", out userData, out ticket);
            Console.WriteLine("ticket: " + (ticket ?? "none"));
            UserProxy user = Api(SecurityUtils.RandomMD5()).User_ValidateTicket(ticket);
            Print(user);
            if (user != null)
            {
                string sn = Guid.NewGuid().ToString("N");
                const int points = 10;
                // The key hashes the arguments joined as text. For example, user 7, serial "abc"
                // and 10 points hash "7abc10", built from the same values passed after it.
                Api(SecurityUtils.MD5(user.UserID + sn + points)).User_UpdateUserPB(user.UserID, sn, "example", points, "points from the example", 0);
                Console.WriteLine("added " + points + " points");
                // Reads the user again after the update so it can be compared with the first
                // print.
                Print(Api(SecurityUtils.RandomMD5()).User_ValidateTicket(ticket));
                const string idNumber = "ID-0001";
                Console.WriteLine("real-name authentic: " +
                    Api(SecurityUtils.MD5(user.UserID + account + idNumber)).User_RealNameAuthentic(user.UserID, account, idNumber, "example"));
            }
            try
            {
                // The return value is unused. The call only triggers UserUtil's static
                // initialisation, whose failure arrives as a TypeInitializationException wrapping
                // the licence error.
                UserUtil.GetUserByCookieValue(ticket);
            }
            catch (TypeInitializationException e)
            {
                Console.WriteLine("licence check: " + e.InnerException.Message);
            }
            // Returns 0 even when login failed or the licence check threw; only a wrong argument
            // count returns 2.
            return 0;
        }

        // A new AsmxAccess a call, as UserUtil does: its header keeps the first SecurityKey it signs.
        private static Service Api(string securityKey)
        {
            AsmxAccess access = new AsmxAccess();
            access.SecurityKey = securityKey;
            return access.API;
        }

        private static void Print(UserProxy user)
        {
            if (user == null)
            {
                Console.WriteLine("no user");
                return;
            }
            Console.WriteLine("user {0}: {1}, points {2}, avatars {3} {4} {5}", user.UserID, user.Email,
                string.Join(",", user.Points), user.AvatarUrl_24px, user.AvatarUrl_48px, user.AvatarUrl_120px);
        }
    }
}
