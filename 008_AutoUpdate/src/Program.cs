/*
 * Console entry point: registers the embedded zip library for assembly resolution, checks four
 * positional arguments and runs one AutoUpdate pass. It then relaunches the application whether or
 * not the update succeeded. After a failure it waits a further minute and tries a second launch. A
 * launch starts the app only if no process of that name is running.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;

namespace AutoUpdate
{
    public class Program
    {
        /// <summary>
        /// Answers the runtime's lookups for assemblies not found on disk from the cache that
        /// EmbeddedAssembly.Load filled.
        /// </summary>
        private static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            return EmbeddedAssembly.Get(args.Name);
        }

        static void Main(string[] mainArgs)
        {
            // Must run before the first call into AutoUpdate's zip code, since the library is
            // embedded rather than placed beside the executable.
            EmbeddedAssembly.Load("AutoUpdate.ICSharpCode.SharpZipLib.dll", "ICSharpCode.SharpZipLib.dll");
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);

            // Expected order: application folder, application name without ".exe", new version,
            // package URL.
            if (mainArgs == null || mainArgs.Length != 4)
            {
                Console.WriteLine("Parameters are incorrect!");
                Console.ReadKey();
                return;
            }

            string app_dir = mainArgs[0];
            string app_name = mainArgs[1];
            string new_version = mainArgs[2];
            string new_version_URL = mainArgs[3];


            Console.WriteLine("Init Params: " + app_dir + ";" + app_name + ";" + new_version + ";" + new_version_URL);

            Console.WriteLine("Start updating...");

            AutoUpdate updater = new AutoUpdate(app_dir, app_name, new_version, new_version_URL);
            bool ret = updater.Start();

            if (ret)
            {
                Console.WriteLine("End updating, successed to update it to new version: " + new_version);
                Console.WriteLine("Trying to start process...");
            }
            else
            {
                Console.WriteLine("End updating, failed to update it");
            }

            Console.WriteLine("Waiting...");

            // Pauses about 10 seconds before the first relaunch attempt.
            Waitfor(10, () =>
            {
                Console.Write(".");
            });

            // app_name comes without its extension; Windows would add ".exe" by itself, Mono does not.
            string appPath = Path.Combine(app_dir, app_name + ".exe");

            TrytoStartApp(app_name, appPath);

            Console.WriteLine("  ");

            if (!ret)
            {
                Waitfor(60, () =>
                {
                    Console.Write(".");
                });
                TrytoStartApp(app_name, appPath);

            }
        }

        /// <summary>
        /// Starts appPath only when no process named appName is running, then waits 15 seconds. Any
        /// error, such as a missing executable, is swallowed so Main continues.
        /// </summary>
        private static void TrytoStartApp(string appName, string appPath)
        {
            try
            {
                Process[] Processes = Process.GetProcessesByName(appName);

                if (Processes.Length == 0)
                {
                    Process.Start(appPath);
                    LogUtil.LogInfo("Start Process: " + appPath);

                    Waitfor(15, () =>
                    {
                        Console.Write(".");
                    });
                }

            }
            catch { }
        }

        /// <summary>
        /// Calls callBack, then sleeps one second, secs times, so Waitfor(10, …) prints ten dots
        /// over about ten seconds; zero or negative secs returns at once.
        /// </summary>
        private static void Waitfor(int secs, Action callBack)
        {
            int timeout = secs;
            for (int i = 0; i < timeout; i++)
            {
                if (callBack != null)
                    callBack();

                System.Threading.Thread.Sleep(1000);
            }
        }
    }
}
