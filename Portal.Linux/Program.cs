using System.Linq;
using FormsPlatform;

namespace Portal.Linux
{
    /// <summary>
    /// The platform head on this machine: the stand-in platform, then the app. --ios starts it as
    /// an iOS device, else it is an Android one.
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            Platform.Init(args.Contains("--ios"));
            Platform.Run(new App());
        }
    }
}
