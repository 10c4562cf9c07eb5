/*
 * Runs an external command with a hidden window and relays each line of standard output and
 * standard error as MessageReceived and ErrorReceived events. The process's exit is reported as
 * Finished with its exit code. _proc and p refer to the same Process. Launch's finally block and
 * OnProcessExited dispose it through p under a lock on it, while Terminate and the exit handler
 * clear _proc. With bWaitForExit, Launch blocks until the process ends; without it, output and
 * exit arrive later on other threads.
 */
using Tellalin.UiDxMapControl.Extensions;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace Shared.Classes
{
    public class ProcessLauncher : IDisposable
    {
        public object Tag { get; set; }


        #region Private members
        private Process _proc;
        #endregion private members


        #region Events
        public event EventHandler<EventArgs<string>> MessageReceived;
        public event EventHandler<EventArgs<string>> ErrorReceived;
        public event EventHandler<EventArgs<int>> Finished;
        public event EventHandler Started;
        #endregion events

        Process p = null;

        #region Public Methods
        /// <summary>
        /// A failure reaches subscribers as an ErrorReceived message followed by Finished with -1
        /// only if it escapes the inner try, that is, when not waiting or when Kill itself throws.
        /// </summary>
        public void Launch(
            string strCommand,
            string strArguments,
            string strWorkingDirectory = null,
            Dictionary<string, string> dicVariables = null,
            bool bWaitForExit = true)
        {
            try
            {
                try
                {
                    p = _proc = new Process();

                    // Without this, Exited, and with it OnProcessExited and Finished, would never
                    // fire.
                    _proc.EnableRaisingEvents = true;
                    _proc.OutputDataReceived += OnProcessOutputReceived;
                    _proc.ErrorDataReceived += OnProcessErrorReceived;
                    _proc.Exited += OnProcessExited;

                    if (dicVariables != null)
                    {
                        foreach (var kvp in dicVariables)
                        {
                            // StartInfo's environment starts as a copy of the current one, and Add
                            // throws on a duplicate key, so an existing key is removed first.
                            if (_proc.StartInfo.EnvironmentVariables.ContainsKey(kvp.Key))
                                _proc.StartInfo.EnvironmentVariables.Remove(kvp.Key);

                            _proc.StartInfo.EnvironmentVariables.Add(kvp.Key, kvp.Value);
                        }
                    }

                    _proc.StartInfo.FileName = strCommand;
                    _proc.StartInfo.Arguments = strArguments;
                    _proc.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    _proc.StartInfo.CreateNoWindow = true;
                    // Redirection and custom environment variables require UseShellExecute off.
                    _proc.StartInfo.UseShellExecute = false;
                    _proc.StartInfo.RedirectStandardInput = false;
                    _proc.StartInfo.RedirectStandardOutput = true;
                    _proc.StartInfo.RedirectStandardError = true;

                    if (!string.IsNullOrEmpty(strWorkingDirectory))
                        _proc.StartInfo.WorkingDirectory = strWorkingDirectory;

                    // Started fires before Start, so it is raised even when Start then throws.
                    if (Started != null)
                    {
                        Started(this, EventArgs.Empty);
                    }

                    _proc.Start();

                    try
                    {
                        // Starts asynchronous line reading that drives OnProcessOutputReceived; a
                        // failure here is ignored and the process keeps running.
                        p.BeginOutputReadLine();
                    }
                    catch (Exception)
                    { }
                    try
                    {
                        p.BeginErrorReadLine();
                    }
                    catch (Exception)
                    { }

                    if (bWaitForExit)
                        p.WaitForExit();
                }
                catch (ThreadAbortException)
                {
                    if (bWaitForExit && p != null)
                        p.Kill();
                }
                catch (Exception)
                {
                    if (bWaitForExit && p != null)
                        p.Kill();
                    else if (!bWaitForExit)
                        throw;
                }
                finally
                {
                    // When not waiting, disposal is left to OnProcessExited, which locks the same
                    // object.
                    if (p != null & bWaitForExit)
                        lock (p)
                        {
                            if (p != null)
                            {
                                p.Dispose();
                                p = null;
                            }
                        }
                }
                // Runs on every path that did not rethrow, so even a non-waiting Launch takes at
                // least 500 ms.
                System.Threading.Thread.Sleep(500);
            }
            catch (Exception ex)
            {
                if (this.ErrorReceived != null)
                    this.ErrorReceived(this, new EventArgs<string>(ex.Message));

                if (this.Finished != null)
                    this.Finished(this, new EventArgs<int>(-1));
            }
        }

        /// <summary>
        /// Clears _proc but not p, so OnProcessExited still disposes the process and, finding _proc
        /// null, reports int.MinValue. If Kill throws, _proc is kept and Finished gets -1.
        /// </summary>
        public void Terminate()
        {
            if (_proc != null)
            {
                try
                {
                    _proc.Kill();
                    _proc = null;
                }
                catch (Exception)
                {
                    if (Debugger.IsAttached)
                        Debugger.Break();

                    if (this.Finished != null)
                        this.Finished(this, new EventArgs<int>(-1));
                }
            }
        }

        /// <summary>
        /// Only detaches event handlers through EventHelper; the process is neither killed nor
        /// disposed.
        /// </summary>
        public void Dispose()
        {
            EventHelper.RemoveAllEventHandlers(this);
        }
        #endregion Public Methods


        #region MyRegion
        #region Private Methods
        void OnProcessOutputReceived(object sender, DataReceivedEventArgs e)
        {
            if (this.MessageReceived != null)
            {
                try
                {
                    // A null Data marks the end of the stream and is not forwarded.
                    if (e.Data != null)
                    {
                        this.MessageReceived(sender, new EventArgs<string>(e.Data != null ? e.Data : ""));
                    }
                }
                catch (Exception)
                {
                    if (Debugger.IsAttached)
                        Debugger.Break();
                }
            }
        }

        void OnProcessErrorReceived(object sender, DataReceivedEventArgs e)
        {
            if (this.ErrorReceived != null)
            {
                try
                {
                    // Null Data is passed on here, so subscribers get a null message when the
                    // error stream closes.
                    this.ErrorReceived(sender, new EventArgs<string>(e.Data));
                }
                catch (Exception)
                {
                    if (Debugger.IsAttached)
                        Debugger.Break();
                }
            }
        }
        void OnProcessExited(object sender, EventArgs e)
        {
            // The exit code is read before disposal; int.MinValue is reported when _proc was
            // already cleared, e.g. by Terminate.
            int exitCode = _proc != null ? _proc.ExitCode : int.MinValue;

            // Copying p first keeps the lock target non-null if another thread clears p meanwhile.
            var proc = p;
            if (proc != null)
            {
                lock (proc)
                {
                    if (p != null)
                        p.Dispose();
                }
            }
            p = null;

            if (this.Finished != null)
            {
                try
                {
                    // The sender is the Process, not this launcher.
                    this.Finished(sender, new EventArgs<int>(exitCode));
                }
                catch (Exception)
                {
                    if (Debugger.IsAttached)
                        Debugger.Break();
                }
            }

            _proc = null;
        }
        #endregion Private Methods
        #endregion
    }
}
