/*
 * Makes a user proxy's three avatar URLs absolute by prepending the configured base URL to each
 * one in place.
 */
using PassportConfig;

namespace PassportAvatars
{
    internal static class AvatarUrlHelper
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string PrefixUrl(string url)
        {
            // This is plain string concatenation with no separator. A null url adds nothing, so
            // the result is just the base.
            return UrlSettings.BaseUrl + url;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void PrefixAvatarUrls(QuanoMex.Passport.ClientKit.PassportServerInterface.UserProxy user)
        {
            // Nothing checks for an existing prefix, so calling this twice prefixes each URL
            // twice.
            user.AvatarUrl_120px = PrefixUrl(user.AvatarUrl_120px);
            user.AvatarUrl_24px = PrefixUrl(user.AvatarUrl_24px);
            user.AvatarUrl_48px = PrefixUrl(user.AvatarUrl_48px);
        }
    }
}
