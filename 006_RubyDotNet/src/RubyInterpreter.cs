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
                // Holding the lock across startup keeps ruby_init and the script from running
                // twice when threads race on first use.
                lock (typeof(RubyInterpreter))
                {
                    if (_instance == null)
                    {
                        ruby_init();
                        // The helper script is expected to assign instance through the setter
                        // while it runs; the getter returns whatever it set, and the assert flags
                        // a script that didn't.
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
        [DllImport("c:/ruby180/bin/msvcrt-ruby18.dll")]
        private static extern void ruby_finalize();
                
        [DllImport("c:/ruby180/bin/msvcrt-ruby18.dll")]
        private static extern UInt64 rb_eval_string([MarshalAs(UnmanagedType.LPStr)] String s);
    }
}
