using System.Globalization;
using System.Threading;
using SecCamSystem.Resources;

namespace SecCamSystem.AppCode
{
    /// <summary>Sets the language of the program's texts and of number and date formats.</summary>
    public static class ResourceCulture
    {
        public static void SetCurrentCulture(string name)
        {
            CultureInfo culture = new CultureInfo(name);
            Thread.CurrentThread.CurrentCulture = culture;
            Thread.CurrentThread.CurrentUICulture = culture;
            // Threads started later (the camera and upload workers) get it too.
            CultureInfo.DefaultThreadCurrentCulture = culture;
            CultureInfo.DefaultThreadCurrentUICulture = culture;
            AppResource.Culture = culture;
        }
    }
}
