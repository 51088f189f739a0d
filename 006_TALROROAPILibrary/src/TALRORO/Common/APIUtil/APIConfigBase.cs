namespace TALRORO.Common.APIUtil
{
    /// <summary>Settings every API request shares (set by APIUtil.SetUserAgent at start).</summary>
    public static class APIConfigBase
    {
        /// <summary>The User-Agent header of every API request, also handed to the live-view hub.</summary>
        public static string UserAgent = "TALRORO.APILibrary";
    }
}
