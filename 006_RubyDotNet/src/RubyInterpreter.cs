/*
 * Starts an embedded Ruby runtime once per process and hands out the IRubyInterpreter it produces.
 * The first read of instance saves the signal handlers, initializes Ruby, restores the handlers,
 * then evaluates a Ruby script embedded as a resource. Only the setter writes the field, so that
 * script must set instance, as the assertion checks.
 */
using System;
using System.Runtime.InteropServices;
using System.Diagnostics;
using RubyDotNet.Reflection;

namespace RubyDotNet
{
    public interface IRubyInterpreter
    {
        object eval(String s);
        object eval(String s, Object[] args);
    }

    public class RubyInterpreter
    {
        private static IRubyInterpreter _instance = null;
        public static IRubyInterpreter instance
        {
            get
            {
                // Locking on the type serializes first use, so Ruby is initialized at most once.
                lock (typeof(RubyInterpreter))
                {
                    if (_instance == null)
                    {
                        // Ruby takes the process's signals (SIGSEGV, which Mono needs for null references,
                        // SIGINT, SIGTERM, ...): give them back, all but its own SIGVTALRM (26).
                        // 152 bytes: glibc's struct sigaction.
                        byte[][] actions = new byte[32][];
                        // Saves the handlers for signals 1 to 31 before Ruby installs its own;
                        // slot 0 stays unused.
                        for (int sig = 1; sig < 32; sig++) sigaction(sig, null, actions[sig] = new byte[152]);
                        ruby_init();
                        // A count of 3 matches the argv array, which mimics running ruby with an
                        // empty -e script.
                        ruby_options(3, new String[] { "ruby", "-e", "" });
                        // Restoring only after both startup calls undoes whatever either of them
                        // installed.
                        for (int sig = 1; sig < 32; sig++) if (sig != 26) sigaction(sig, actions[sig], null);
                        rb_eval_string(ResourceUtil.getManifestResourceString("RubyDotNet.RubyInterpreterHelper.rb"));
                        Debug.Assert(_instance != null);
                    }
                    return _instance;
                }
            }
            set { _instance = value; }
        }


        [DllImport("c:/ruby180/bin/msvcrt-ruby18.dll")]
        private static extern void ruby_init();
        [DllImport("c:/ruby180/bin/msvcrt-ruby18.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr ruby_options(int argc, String[] argv);
        [DllImport("libc")]
        private static extern int sigaction(int sig, byte[] act, byte[] oldact);
        [DllImport("c:/ruby180/bin/msvcrt-ruby18.dll")]
        private static extern void ruby_finalize();
                
        [DllImport("c:/ruby180/bin/msvcrt-ruby18.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern UInt64 rb_eval_string([MarshalAs(UnmanagedType.LPStr)] String s);
    }
}
