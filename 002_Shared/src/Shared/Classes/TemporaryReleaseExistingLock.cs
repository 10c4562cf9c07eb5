/*
 * Temporarily releases a monitor lock the caller already holds: construction exits it and Dispose
 * re-enters it, so a using block runs its body unlocked. Monitor.Exit throws
 * SynchronizationLockException if the current thread doesn't own the lock.
 */
using System;
using System.Threading;

namespace Shared.Classes
{
    public class TemporaryReleaseExistingLock : IDisposable
    {
        private object objLock = null;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public TemporaryReleaseExistingLock(object objLock)
        {
            this.objLock = objLock;
            Monitor.Exit(objLock);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Dispose()
        {
            if (objLock != null)
            {
                Monitor.Enter(objLock);
                // Clearing the field makes any later Dispose call do nothing, so the lock is never
                // entered twice.
                objLock = null;
            }
        }
    }
}
