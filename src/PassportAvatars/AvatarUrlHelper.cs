using PassportConfig;

namespace PassportAvatars
{
    /// <summary>
    /// Turns each stored avatar address into a full one by putting UrlSettings.BaseUrl in front;
    /// running it twice on the same user prefixes the base again.
    /// </summary>
    internal static class AvatarUrlHelper
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string PrefixUrl(string e)
        {
            e = UrlSettings.BaseUrl + e;
            return e;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void PrefixAvatarUrls(QuanoMex.Passport.ClientKit.PassportServerInterface.UserProxy e)
        {
            // All three sizes are rewritten in place; a null address becomes just the base
            // address, since string concatenation treats null as empty.
            e.AvatarUrl_120px = PrefixUrl(e.AvatarUrl_120px);
            e.AvatarUrl_24px = PrefixUrl(e.AvatarUrl_24px);
            e.AvatarUrl_48px = PrefixUrl(e.AvatarUrl_48px);
        }
    }
}
