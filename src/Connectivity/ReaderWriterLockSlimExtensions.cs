/*
 * Lets a using block hold a read or write lock on a ReaderWriterLockSlim: each extension method
 * builds a struct that enters the lock immediately and exits it in Dispose.
 */
using System;
using System.Threading;

namespace Devart.Connectivity
{
    internal static class ReaderWriterLockSlimExtensions
    {
        private struct WriteDisposer : IDisposable
        {
            private ReaderWriterLockSlim lockSlim;

            public WriteDisposer(ReaderWriterLockSlim lockSlim)
            {
                this.lockSlim = lockSlim;
                // The lock is held once the constructor returns, so Dispose must run exactly once,
                // on the same thread, or the exit call throws.
                this.lockSlim.EnterWriteLock();
            }

            public void Dispose()
            {
                lockSlim.ExitWriteLock();
            }
        }
        private struct ReadDisposer : IDisposable
        {
            private ReaderWriterLockSlim lockSlim;

            public ReadDisposer(ReaderWriterLockSlim lockSlim)
            {
                this.lockSlim = lockSlim;
                this.lockSlim.EnterReadLock();
            }

            public void Dispose()
            {
                lockSlim.ExitReadLock();
            }
        }

        /// <summary>
        /// Returning the struct as IDisposable boxes it.
        /// </summary>
        internal static IDisposable DisposableWrite(this ReaderWriterLockSlim rw) => new WriteDisposer(rw);

        internal static IDisposable DisposableRead(this ReaderWriterLockSlim rw) => new ReadDisposer(rw);
    }
}
