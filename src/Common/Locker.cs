using System;

namespace BRINOFEN.Common
{
    /// <summary>
    /// Holds a lock for the length of a using block. Locks nest: a lock stays held until every
    /// Locker that took it has been disposed.
    /// </summary>
    public class Locker : IDisposable
    {
        public class Lock
        {
            internal int count;

            public bool IsLocked
            {
                get { return count > 0; }
            }
        }

        private Lock held;

        public Locker(Lock toHold)
        {
            held = toHold;
            held.count++;
        }

        public void Dispose()
        {
            if (held != null)
            {
                held.count--;
                held = null;
            }
        }
    }
}
