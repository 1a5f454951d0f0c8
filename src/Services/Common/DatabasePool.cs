using System;
using System.Collections.Generic;
using IXVEVO.GARROLOR.SDK;

namespace IXVEVO.GARROLOR.Services.Common
{
    /// <summary>
    /// The connections of the service to its records databases, kept per database id and user.
    /// An entry is a connected Database that belongs to whoever acquired it: the owner ends it with
    /// Dispose (TrimDatabase and TrimDatabaseManager.DisposeDatabase do), after which the pool
    /// drops it. An ended Database cannot connect again, so every acquire connects a new one.
    /// </summary>
    public static class DatabasePool
    {
        static readonly object s_lock = new object();

        /// <summary>The entries handed out and not yet found ended, per database id and user.</summary>
        static readonly Dictionary<string, List<Database>> s_entries = new Dictionary<string, List<Database>>();

        /// <summary>A connection for the service's own user (the user the process runs as).</summary>
        public static Database acquirePoolEntry(string databaseId, string remoteIp)
        {
            return acquire(databaseId, null, remoteIp);
        }

        /// <summary>A connection that acts for the given user.</summary>
        public static Database acquirePoolEntry(string databaseId, string user, string remoteIp)
        {
            return acquire(databaseId, user, remoteIp);
        }

        /// <summary>
        /// A further connection for a user who already has one (TrimDatabaseManager.Spawn), for
        /// work on another thread; a null user is the service's own user.
        /// </summary>
        public static Database GetDatabase(string databaseId, string trustedUser)
        {
            return acquire(databaseId, trustedUser, null);
        }

        /// <summary>
        /// Drops every entry from the pool. The connections stay with their owners, who end them as
        /// usual; what is acquired afterwards is connected afresh, so it reads the user's settings
        /// as they are now.
        /// </summary>
        public static void EmptyPool()
        {
            lock (s_lock)
            {
                s_entries.Clear();
            }
        }

        static Database acquire(string databaseId, string user, string remoteIp)
        {
            if (string.IsNullOrEmpty(databaseId))
                throw new ArgumentNullException("databaseId");

            var database = new Database { Id = databaseId, TrustedUser = user, ClientIPAddress = remoteIp };
            try
            {
                database.Connect();
            }
            catch (Exception ex)
            {
                database.Dispose();
                throw new DatabaseConnectException(string.Format("Unable to connect to database {0}{1}: {2}",
                    databaseId, user == null ? "" : " as " + user, ex.Message), ex);
            }

            lock (s_lock)
            {
                List<Database> entries;
                if (!s_entries.TryGetValue(key(databaseId, user), out entries))
                    s_entries[key(databaseId, user)] = entries = new List<Database>();
                entries.RemoveAll(ended);
                entries.Add(database);
            }
            return database;
        }

        static bool ended(Database database)
        {
            return !database.IsConnected;
        }

        static string key(string databaseId, string user)
        {
            return databaseId + "\n" + (user ?? string.Empty);
        }
    }
}
