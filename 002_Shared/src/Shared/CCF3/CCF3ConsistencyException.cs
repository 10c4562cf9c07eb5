/*
 * Exception for malformed CCF3 data that breaks into an attached debugger when it is created.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace Shared.CCF3
{
    public class CCF3ConsistencyException : Exception
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public CCF3ConsistencyException(string msg)
            : base(msg)
        {
            if (Debugger.IsAttached)
            {
                Debugger.Break();
            }
        }
    }
}
