using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using UtorrentWebUi;
using Xunit;
using Zalmetor.Interop.Utorrent;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Starts the WebUI stand-in on a free loopback port, with a manager pointed at it.
    /// </summary>
    public sealed class StandIn : IDisposable
    {
        public readonly WebUiServer Server;
        public readonly ITorrentManager Manager;

        public StandIn()
        {
            Server = new WebUiServer(FreePort(), "admin", "secret");
            Manager = TorrentManager.CreateTorrentManager(Server.Url);
            Manager.SetCredentials("admin", "secret");
        }

        public static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Dispose()
        {
            Server.Dispose();
        }

        /// <summary>
        /// Runs the message loop until the condition holds, failing after five seconds.
        /// </summary>
        public static void PumpUntil(Func<bool> condition)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition() && watch.ElapsedMilliseconds < 5000)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            Assert.True(condition());
        }

        /// <summary>
        /// Once a dialog other than the given form is open, answers it with the action.
        /// </summary>
        public static void Answer(Form host, Action<Form> answer)
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                foreach (Form form in Application.OpenForms)
                {
                    if (form != host && form.Visible)
                    {
                        timer.Dispose();
                        answer(form);
                        return;
                    }
                }
            };
            timer.Start();
        }

        public static T Field<T>(object target, string name)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                var field = type.GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                if (field != null)
                {
                    return (T)field.GetValue(target);
                }
            }
            throw new MissingFieldException(target.GetType().Name, name);
        }
    }
}
