// Stands in for the Ruby/.NET bridge the helper script used: the IRubyInterpreter that the script
// installs (through Mono's embedding API) runs code in the embedded Ruby and turns its result into
// a .NET value (Integer -> long, Float -> double, String -> string, true/false, nil -> null).
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace RubyDotNet
{
    public class RubyEvaluator : IRubyInterpreter
    {
        public static void install() { RubyInterpreter.instance = new RubyEvaluator(); }

        private readonly Thread thread = Thread.CurrentThread;

        public object eval(String s) { return eval(s, null); }

        public object eval(String s, Object[] args)
        {
            if (args != null && args.Length > 0) throw new NotSupportedException("eval with arguments");
            // The Ruby runtime belongs to the thread that started it; from another it would crash.
            if (Thread.CurrentThread != thread) throw new InvalidOperationException("Ruby runs on the thread that started it");
            int state;
            UInt64 v = rb_eval_string_protect(s, out state);
            if (state != 0) throw new Exception(str(rb_obj_as_string(rb_errinfo())));
            // VALUE tags of 64-bit Ruby 3: nil 0x08, true 0x14, false 0, Fixnum ...1, Flonum ...10;
            // else an object whose type is in its flags' low bits (Float 0x04, String 0x05).
            if (v == 0x08) return null;
            if (v == 0x14 || v == 0x00) return v == 0x14;
            if ((v & 1) == 1) return (long)v >> 1;
            int type = (v & 7) == 0 ? (int)(Marshal.ReadInt64((IntPtr)(long)v) & 0x1f) : -1;
            if ((v & 3) == 2 || type == 0x04) return rb_num2dbl(v);
            if (type == 0x05) return str(v);
            throw new NotSupportedException(str(rb_obj_as_string(v)));
        }

        private static String str(UInt64 v) { return Marshal.PtrToStringAnsi(rb_string_value_ptr(ref v)); }

        [DllImport("c:/ruby180/bin/msvcrt-ruby18.dll")]
        private static extern UInt64 rb_eval_string_protect([MarshalAs(UnmanagedType.LPStr)] String s, out int state);
        [DllImport("c:/ruby180/bin/msvcrt-ruby18.dll")]
        private static extern UInt64 rb_errinfo();
        [DllImport("c:/ruby180/bin/msvcrt-ruby18.dll")]
        private static extern UInt64 rb_obj_as_string(UInt64 v);
        [DllImport("c:/ruby180/bin/msvcrt-ruby18.dll")]
        private static extern IntPtr rb_string_value_ptr(ref UInt64 v);
        [DllImport("c:/ruby180/bin/msvcrt-ruby18.dll")]
        private static extern double rb_num2dbl(UInt64 v);
    }
}
