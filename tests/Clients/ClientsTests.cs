/*
 * Runs the update client and the feedback dialog end to end against a separate Backoffice server
 * process, and follows an unhandled error from the exception dialog to the feedback form. The
 * fixture writes a one-line release list, starts the server on a free local port and waits until
 * it is up before any test runs. The dialog tests run the real WinForms forms on their own STA
 * threads. A timer on the form's thread answers them by pressing buttons and by recording and
 * closing the message boxes that appear.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using MelnoNo.FeedbackClient;
using MelnoNo.Shared;
using MelnoNo.UpdateClient;
using MelnoNo.UpdateClient.XML;
using Xunit;

namespace Tests.Clients
{
    /// <summary>Starts the Backoffice stand-in and points the product's proxy setting at it.</summary>
    public sealed class Backoffice : IDisposable
    {
        /// <summary>
        /// A unique temp folder per fixture instance. It holds releases.txt and the feedback folder
        /// the server writes received messages into, and Dispose deletes it recursively.
        /// </summary>
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "backoffice-" + Guid.NewGuid().ToString("N"));
        private readonly Process m_proc;

        public Backoffice()
        {
            Directory.CreateDirectory(Folder);
            string strReleases = Path.Combine(Folder, "releases.txt");
            // One release line of semicolon-separated fields: product, version, build, release
            // date and download link. UpdateClient_GetsNewerBuildOrNothing expects exactly these
            // values back.
            File.WriteAllText(strReleases, "SkpWriter;2.1;5600;2024-05-02;http://downloads.example/skpwriter-2.1.exe\n");
            // Binding to port 0 lets the OS pick an unused loopback port. The listener is stopped
            // at once so the server process can bind that number.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int iPort = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            string strExe = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../stubs/Backoffice/bin/Debug/Backoffice.exe"));
            // The server runs under mono with the port, the release list and the feedback folder
            // as arguments. Its stdout is redirected so the constructor can wait for its first
            // line.
            m_proc = Process.Start(new ProcessStartInfo("mono", $"\"{strExe}\" {iPort} \"{strReleases}\" \"{Folder}/feedback\"")
                { UseShellExecute = false, RedirectStandardOutput = true });
            // ReadLine blocks until the server prints its start line, so no test runs before it
            // listens. Any other first line fails the fixture.
            Assert.StartsWith("Backoffice stand-in listening", m_proc.StandardOutput.ReadLine());

            // Manual mode with localhost and the server's port makes the clients send their
            // requests through the Backoffice process.
            ProxySettings cProxy = ProxySettings.GetInstance();
            cProxy.Mode = ProxySettings.ProxyMode.Manual;
            cProxy.Host = "localhost";
            cProxy.Port = iPort;
        }

        /// <summary>
        /// Re-read on each access, so tests can count the files before and after sending.
        /// </summary>
        public string[] Received => Directory.GetFiles(Path.Combine(Folder, "feedback"));

        public void Dispose()
        {
            // The server is killed before its folder is deleted.
            m_proc.Kill();
            Directory.Delete(Folder, true);
        }
    }

    /// <summary>
    /// IClassFixture gives all tests of this class one shared Backoffice, so its feedback folder
    /// keeps messages from earlier tests. The tests therefore compare file counts rather than
    /// expect an empty folder.
    /// </summary>
    public class ClientsTests : IClassFixture<Backoffice>
    {
        private readonly Backoffice m_server;

        public ClientsTests(Backoffice server) { m_server = server; }

        /// <summary>
        /// Sets Done in both callbacks, so Search can wait on one event for either success or
        /// failure.
        /// </summary>
        private class Listener : IUpdateListener
        {
            public readonly ManualResetEvent Done = new ManualResetEvent(false);
            public CompactUpdateResponse Response;
            public bool Failed;
            public void OnUpdateRequestFailed() { Failed = true; Done.Set(); }
            public void OnUpdateRequestSucceeded(CompactUpdateResponse response) { Response = response; Done.Set(); }
        }

        /// <summary>
        /// Re-initializes UpdateClient on each call, so one test can search as two different
        /// versions. It waits at most 30 seconds and fails the test if the request failed or never
        /// answered.
        /// </summary>
        private static Listener Search(string strVersion, short siBuild)
        {
            UpdateClient.Initialize("SkpWriter", strVersion, siBuild, null, true);
            Listener listener = new Listener();
            UpdateClient.CheckUpdates(true, listener);
            Assert.True(listener.Done.WaitOne(30000));
            Assert.False(listener.Failed);
            return listener;
        }

        [Fact]
        public void UpdateClient_GetsNewerBuildOrNothing()
        {
            // Version 2.0 build 5554 is older than the listed 2.1 build 5600, so the response
            // carries that release. Searching as 2.1 build 5600 gives a null response because
            // nothing newer is listed.
            CompactUpdateResponse response = Search("2.0", 5554).Response;
            Assert.Equal("2.1", response.ProductVersion);
            Assert.Equal(5600, response.ProductBuild);
            Assert.Equal(new DateTime(2024, 5, 2), response.ReleaseDate);
            Assert.Equal("http://downloads.example/skpwriter-2.1.exe", response.DownloadLink);
            Assert.Null(Search("2.1", 5600).Response);
        }

        /// <summary>Fills the feedback dialog, presses Send and returns the captions of the message boxes shown.</summary>
        private static List<string> Send(string strName, string strMail, string strTagline, string strText)
        {
            List<string> captions = new List<string>();
            Exception error = null;
            // WinForms needs an STA thread with its own message loop. An exception thrown there
            // would not reach xunit, so it is kept in error and asserted null after Join.
            Thread thread = new Thread(() =>
            {
              try
              {
                FeedbackForm form = new FeedbackForm("SkpWriter", "2.0", 5554, true);
                // Controls.Find also searches nested controls. Its [0] throws if a field is
                // renamed, and that shows up as the error asserted below.
                foreach (var field in new[] { ("m_txtName", strName), ("m_txtMail", strMail), ("m_txtTagline", strTagline), ("m_txtDescription", strText) })
                    form.Controls.Find(field.Item1, true)[0].Text = field.Item2;
                Button btnSend = (Button)form.Controls.Find("m_btnSend", true)[0];
                System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 };
                int iIdle = 0;
                timer.Tick += (s, e) =>
                {
                    // OpenForms lists the open forms of every thread. Forms that would need Invoke
                    // belong to other threads and are left alone; any other form besides the
                    // dialog counts as a message box.
                    List<Form> boxes = Application.OpenForms.Cast<Form>().Where(f => f != form && !f.InvokeRequired).ToList();
                    foreach (Form box in boxes) { captions.Add(box.Text); box.Close(); }
                    // iIdle counts ticks with no box and is reset when a box is closed. Before any
                    // box, iIdle++ == 0 holds only on the first idle tick, so Send is clicked once
                    // while the button is enabled. After a box, the fourth idle tick (about 800 ms
                    // at 200 ms) closes the dialog if it has not closed itself.
                    if (boxes.Count > 0) iIdle = 0;
                    else if (captions.Count == 0 && btnSend.Enabled && iIdle++ == 0) form.BeginInvoke((Action)btnSend.PerformClick); // a click outside the tick, so ticks go on while a box is open
                    else if (captions.Count > 0 && ++iIdle > 3) form.Close(); // a check failed: the dialog stays open
                };
                timer.Start();
                // Returns when the dialog closes, either by itself after sending or from the
                // timer; only then is the timer disposed.
                Application.Run(form);
                timer.Dispose();
              }
              catch (Exception ex) { error = ex; }
            });
            // The apartment must be set before Start, because it cannot be changed on a running
            // thread.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            Assert.True(thread.Join(60000));
            Assert.Null(error);
            return captions;
        }

        [Fact]
        public void FeedbackForm_SendsMessageToServer()
        {
            // Other tests of this class may already have left messages in the folder. The new
            // message is therefore taken as the newest file, and the count must rise by exactly
            // one.
            int iBefore = m_server.Received.Length;
            Assert.Equal(new[] { "Message sent" }, Send("Tester", "tester@example.com", "Crash on export", "It stops."));
            string strMessage = File.ReadAllText(m_server.Received.OrderBy(File.GetLastWriteTime).Last());
            Assert.Equal(iBefore + 1, m_server.Received.Length);
            Assert.Contains("<SenderMail>tester@example.com</SenderMail>", strMessage);
            Assert.Contains("Crash on export", strMessage);
            Assert.Contains("<ProductBuild>5554</ProductBuild>", strMessage);
        }

        [Fact]
        public void FeedbackForm_ChecksFields()
        {
            int iBefore = m_server.Received.Length;
            // A mail with no dot after the @ and an empty description each give one Invalid input
            // box and send nothing. Only the third call sends, so the folder grows by exactly one.
            Assert.Equal(new[] { "Invalid input" }, Send("Tester", "tester@example", "Tagline", "Text"));
            Assert.Equal(new[] { "Invalid input" }, Send("Tester", "tester@example.com", "Tagline", ""));
            Assert.Equal(new[] { "Message sent" }, Send("Tester", "tester@example.info", "Tagline", "Text"));
            Assert.Equal(iBefore + 1, m_server.Received.Length);
        }
    }

    public class CrashTests
    {
        [Fact]
        public void UnhandledError_LeadsFromExceptionDialogToErrorReport()
        {
            string strReport = null;
            Thread thread = new Thread(() =>
            {
                // The timer is created on this thread, so it ticks only while ProcessException
                // pumps messages for its dialogs. Each tick presses Send on an ExceptionForm, and
                // once a FeedbackForm is visible it copies the description and closes the form.
                System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 };
                timer.Tick += (s, e) =>
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                        if (form is ExceptionForm)
                            ((Button)form.Controls.Find("m_btnSend", true)[0]).PerformClick();
                        else if (form is FeedbackForm && form.Visible)
                        {
                            strReport = form.Controls.Find("m_txtDescription", true)[0].Text;
                            form.Close();
                        }
                };
                timer.Start();
                LastChanceExceptionHandler.ProcessException(new InvalidOperationException("export broke"));
                timer.Dispose();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            Assert.True(thread.Join(60000));
            // strReport stays null if no FeedbackForm was seen, and then Contains fails.
            Assert.Contains("export broke", strReport);
        }
    }
}
