using System.Collections.Generic;
using IXVEVO.GARROLOR.SDK;
using System.Threading;

namespace IXVEVO.GARROLOR.Service
    {
    /// <summary>
    /// Keeps one reader/writer lock per record Id so threads in this process take turns on the same
    /// document; locks are shared through a static dictionary.
    /// </summary>
    public static class TrimObjectLocker
        {
        //to control access by different client threads
        private class TrimObjectLock : System.Threading.ReaderWriterLockSlim
            {
            /// <summary>
            /// Counts holders of this lock; it starts at 1 because the first request creates it.
            /// </summary>
            public int threadCount = 1;

            }
        private const int LOCK_POOL_MAX_SIZE = 50;  //when we get this many locks, we want to purge the oldest to free up memory
        static Dictionary<string, TrimObjectLock> locks = new Dictionary<string, TrimObjectLock>();
        static object myLock = new object();        //can just use this to lock

        enum LockType
            { read, write};
        /// <summary>
        /// Drops entries no one holds; runs on its own thread so GetLock's caller does not wait on
        /// the scan.
        /// </summary>
        private static void PurgeStaleLocks()
            {
            List<string> staleLocks = new List<string>();
            lock (myLock)
                {
                foreach (KeyValuePair<string, TrimObjectLock> kvp in locks)
                    {
                    if (kvp.Value.threadCount < 1)
                        {
                        staleLocks.Add(kvp.Key);
                        // Disposed while still under myLock, so GetLock cannot hand it out between
                        // dispose and removal.
                        kvp.Value.Dispose();
                        }
                    }
                
                foreach (string key in staleLocks)
                    {
                    locks.Remove(key);
                    }
                }
            }
        /// <summary>
        /// Each call counts as a holder and must be paired with exactly one ReleaseLock, or the
        /// entry never becomes stale.
        /// </summary>
        private static TrimObjectLock GetLock(ElectronicDocument record)
                {
                    TrimObjectLock theLock = null;
                    lock (myLock)
                    {
                        if (!locks.TryGetValue(record.Id, out theLock))
                        {
                            locks[record.Id] = theLock = new TrimObjectLock();
                        }
                        else
                        {
                            theLock.threadCount++;
                        }

                        //if the cached pool is too large, we need to clean it up a little
                        if (locks.Count > LOCK_POOL_MAX_SIZE)
                        {
                        System.Threading.Thread thread = new System.Threading.Thread (PurgeStaleLocks);
                        thread.Start();
                        }
                    }

                    return theLock;
                }

        /// <summary>
        /// An unknown Id is ignored.
        /// </summary>
        private static void ReleaseLock(ElectronicDocument record, LockType lockType)
        {
            lock (myLock)
            {
                TrimObjectLock theLock;
                if (locks.TryGetValue(record.Id, out theLock))
                    {
                        try
                        { 
                        if (lockType == LockType.read)
                            theLock.ExitReadLock();
                        else
                            theLock.ExitWriteLock();
                        }
                        catch //the alternative would be to track each thread id interacting with an object during its lifetime
                        {
                        // The count is left unchanged when the exit throws, so a release by a
                        // thread that does not hold the lock does not free the entry.
                        return;         //if we cannot unlock anything (ie, we're trying to unlock a thread which has already unlocked this instance), then there is surely another thread which 'owns' this and we should simply do nothing
                        };

                        theLock.threadCount--;
                    }
                }
            }
        /// <summary>
        /// Clears the dictionary without taking myLock, so it must not run alongside lock requests.
        /// </summary>
        public static void Dispose()
            {
            foreach (KeyValuePair<string, TrimObjectLock> kvp in locks)
                {
                if (kvp.Value != null)
                    kvp.Value.Dispose();
                }
            locks.Clear();
            }
        public static void LockForReading(this ElectronicDocument record)
            {
            GetLock (record).EnterReadLock();
            //add on a record refresh here, seems like a good place to do it....
            // A refresh that throws releases the lock, as the caller never got it.
            try { record.Refresh(); } catch { UnlockFromReading(record); throw; }
            }
        public static void UnlockFromReading(this ElectronicDocument record)
            {
            ReleaseLock (record, LockType.read);
            }
        public static void LockForWriting(this ElectronicDocument record)
            {
            GetLock(record).EnterWriteLock();
            try { record.Refresh(); } catch { UnlockFromWriting(record); throw; }
            }
        public static void UnlockFromWriting(this ElectronicDocument record)
            {
            ReleaseLock(record, LockType.write);
            }
            
        }
    }
