/*
 * Builds configured SOAP proxies for the passport service and attaches a client header. The
 * header's access key is an MD5 digest over the sign salt, a fixed literal and the caller's
 * SecurityKey, followed by that key itself. The header is built once per instance and cached, so
 * SecurityKey must be assigned before the first read of API; later changes to the key never reach
 * the cached header. UrlSettings supplies the endpoint, client id and salt from static fields set
 * in its static constructor.
 */
using System.Web;
using Common;
using QuanoMex.Passport.ClientKit.PassportServerInterface;
using System.Runtime.CompilerServices;
using PassportConfig;

namespace QuanoMex.Passport.ClientKit
{
    public class AsmxAccess
    {
        private ClientInfoHead clientInfoHead;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public AsmxAccess()
        {
        }

        public Service API
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Each read of API creates a new proxy; the timeout is in milliseconds, so 15000
                // gives 15 seconds.
                Service webService = new Service();
                webService.Url = UrlSettings.ServiceUrl;
                webService.ClientInfoHeadValue = GetClientInfoHead();
                webService.Timeout = 15000;
                return webService;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private ClientInfoHead GetClientInfoHead()
        {
            ClientInfoHead head = clientInfoHead;
            // Built lazily on first use; a null SecurityKey at this point is concatenated as an
            // empty string.
            if (head == null)
            {
                head = new ClientInfoHead();
                head.ClientID = UrlSettings.ClientId;
                head.AccessKey = Common.SecurityUtils.MD5(UrlSettings.SignSalt + "\u0049\u0044\u0041" + SecurityKey) +
                                SecurityKey;
                clientInfoHead = head;
            }
            return head;
        }

        private string securityKey;
        public string SecurityKey
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return securityKey; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { securityKey = value; }
        }
    }
}

namespace PassportConfig
{
    internal class UrlSettings
    {
        internal static string ServiceUrl;
        internal static int ClientId;
        internal static string SignSalt;
        internal static string ApiKey;
        internal static string BaseUrl;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public UrlSettings() { }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static UrlSettings() {
			ServiceUrl = "http://sso.example/services/API/Access.asmx";
			ClientId = 2;
			SignSalt = "SIGN_SALT_PLACEHOLDER";
			ApiKey = "API_KEY_PLACEHOLDER";
			BaseUrl = "http://sso.example";
        }
    }
}
