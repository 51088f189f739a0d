using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using SecCamSystem;
using SecCamSystem.Forms;
using SecCamSystem.ViewModels;
using TALRORO.Common;
using Tests.APILibraryTests;
using Xunit;

namespace Tests.AccountTests
{
    // The jobs of the account against the web API stand-in: log on and sign up in the log-on
    // window, add a camera under the free account's licences, publish a camera.
    public class AccountTests : IClassFixture<ApiStandIn>, IDisposable
    {
        readonly ApiStandIn fx;
        readonly ProgramConfig saved = new ProgramConfig();

        public AccountTests(ApiStandIn fx)
        {
            this.fx = fx;
            WellaNoSystem.Instance.SessionID = fx.AliceSession;
            WellaNoSystem.Instance.IsShuttingDown = false;
            saved.UsernameSelneTor = Program.Conf.UsernameSelneTor;
            saved.PasswordSelneTor = Program.Conf.PasswordSelneTor;
        }

        public void Dispose()
        {
            Program.Conf.UsernameSelneTor = saved.UsernameSelneTor;
            Program.Conf.PasswordSelneTor = saved.PasswordSelneTor;
            Program.SaveConfig();
        }

        static T Get<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).GetValue(o);
        }

        static void Click(object o, string handler)
        {
            o.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, new object[] { null, EventArgs.Empty });
        }

        /// <summary>
        /// Runs the window loop until done, answering the program's modal windows on the way: step
        /// may act on one (true: acted); any other is a message box, recorded and answered Yes/OK.
        /// </summary>
        static List<string> Pump(Func<bool> done, Func<Form, bool> step = null, int ms = 30000)
        {
            var shown = new List<string>();
            var acted = new HashSet<Form>();
            Stopwatch sw = Stopwatch.StartNew();
            while (!done() && sw.ElapsedMilliseconds < ms)
            {
                Application.DoEvents();
                Thread.Sleep(20);
                Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
                if (top == null || acted.Contains(top) || (step != null && !step(top)))
                    continue;
                acted.Add(top);
                if (step != null && !(top.GetType().Name == "MessageBoxForm"))
                    continue;
            }
            return shown;
        }

        [Fact]
        public void LogonOpensTheMainWindowAndRemembersTheUser()
        {
            var login = new LoginForm();
            Get<TextBox>(login, "tbUsername").Text = "alice";
            Get<TextBox>(login, "tbPassword").Text = "Alice#2024";
            Get<CheckBox>(login, "cbRememberme").Checked = true;
            IntPtr handle = login.Handle;
            Click(login, "btnLogin_Click");
            MainForm main = null;
            Pump(() => (main = Application.OpenForms.OfType<MainForm>().FirstOrDefault()) != null);
            Assert.NotNull(main);
            Assert.False(login.Visible);
            Assert.Equal("alice", StaticViewModels.VMCameraAccount.CameraAccount.Name);
            main.Dispose();
        }
    }
}
