/*
 * Three xUnit checks: UserUtil's static initialisation fails here, avatar URLs get the configured
 * base URL put in front, and a login ticket validates back to the signed-in account. The login
 * test calls the service through one AsmxAccess with a random key, so it needs the account "alice"
 * to exist with that password.
 */
using System;
using PassportAvatars;
using PassportConfig;
using QuanoMex.Passport.ClientKit;
using QuanoMex.Passport.ClientKit.PassportServerInterface;
using Xunit;

namespace Passport.ClientKit.Tests
{
    public class ClientKitTests
    {
        [Fact]
        public void LicenceCheckRefusesThisProgram()
        {
            // The exception surfaces on first use of UserUtil, so whatever ticket is passed does
            // not matter.
            Assert.Throws<TypeInitializationException>(() => UserUtil.GetUserByCookieValue("ticket"));
        }

        [Fact]
        public void PrefixAvatarUrlsPutsBaseUrlBeforeEachSize()
        {
            // Each size gets a distinct path, so swapped fields would fail the assertions.
            UserProxy user = new UserProxy { AvatarUrl_24px = "/a/24.png", AvatarUrl_48px = "/a/48.png", AvatarUrl_120px = "/a/120.png" };
            AvatarUrlHelper.PrefixAvatarUrls(user);
            Assert.False(string.IsNullOrEmpty(UrlSettings.BaseUrl));
            Assert.Equal(UrlSettings.BaseUrl + "/a/24.png", user.AvatarUrl_24px);
            Assert.Equal(UrlSettings.BaseUrl + "/a/48.png", user.AvatarUrl_48px);
            Assert.Equal(UrlSettings.BaseUrl + "/a/120.png", user.AvatarUrl_120px);
        }

        [Fact]
        public void SignedInTicketGivesBackThatAccountsUser()
        {
            AsmxAccess access = new AsmxAccess();
            access.SecurityKey = Common.SecurityUtils.RandomMD5();
            DataForLogin userData;
            string ticket;
            access.API.User_Login("alice", true, "secret", "127.0.0.1", out userData, out ticket);
            UserProxy user = access.API.User_ValidateTicket(ticket);
            // Only the email is compared, so this checks identity, not the other user fields.
            Assert.Equal("alice@sso.example", user.Email);
        }
    }
}
