// Stand-in for the records-management SDK and its server: plain and in memory, written from its callers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace IXVEVO.GARROLOR.SDK
{
    /// <summary>Small shared pieces of the objects' behaviour.</summary>
    internal static class ObjectSupport
    {
        internal static TrimDateTime Now() => new TrimDateTime(DateTime.Now);

        internal static bool IsSet(TrimDateTime date) => date != null && !date.IsClear;

        /// <summary>Every stored object of a class, as fresh copies.</summary>
        internal static IEnumerable<T> All<T>(Database database) where T : TrimMainObject
        {
            var type = (BaseObjectTypes)System.Enum.Parse(typeof(BaseObjectTypes), typeof(T).Name);
            return database.Store.All(type, database).Cast<T>();
        }

        internal static bool Same(TrimMainObject a, TrimMainObject b) =>
            a != null && b != null && a.TrimType == b.TrimType && a.Uri.Value == b.Uri.Value && !a.IsNew;

        internal static string UpdateNotes(string current, string notes, NotesUpdateType updateType)
        {
            current = current ?? string.Empty;
            notes = notes ?? string.Empty;
            switch (updateType)
            {
                case NotesUpdateType.Append:
                    return current.Length == 0 ? notes : current + Environment.NewLine + notes;
                case NotesUpdateType.Prepend:
                    return current.Length == 0 ? notes : notes + Environment.NewLine + current;
                default:
                    return notes;
            }
        }

        /// <summary>Throws the message when a required object is missing.</summary>
        internal static T Require<T>(T value, MessageIds message) where T : class
        {
            if (value == null)
                throw new TrimException(message);
            return value;
        }

        internal static T Require<T>(T value, string what) where T : class
        {
            if (value == null)
                throw new TrimException(what + " is required.");
            return value;
        }
    }

    /// <summary>The access control an object keeps (ITrimAccessControl).</summary>
    internal static class ObjectAccessControl
    {
        /// <summary>A copy of the object's list (a new one for objects of the type when it has none); changes count when set back.</summary>
        internal static TrimAccessControlList Of(TrimObject obj, BaseObjectTypes forType, string key = "AccessControlList")
        {
            object acl;
            obj.Named.TryGetValue(key, out acl);
            var kept = acl as TrimAccessControlList;
            return kept == null ? new TrimAccessControlList(obj.Database, forType) : kept.CopyFor(obj.Database);
        }

        internal static void Keep(TrimObject obj, TrimAccessControlList acl, string key = "AccessControlList")
        {
            obj.Named[key] = acl?.CopyFor(obj.Database);
        }
    }

    /// <summary>The security level and caveats an object keeps (ITrimSecurity).</summary>
    internal static class ObjectSecurity
    {
        internal static TrimSecurityProfile Of(TrimObject obj)
        {
            object level, caveats, highest;
            obj.Named.TryGetValue("SecurityLevel", out level);
            obj.Named.TryGetValue("SecurityCaveats", out caveats);
            obj.Named.TryGetValue("SecurityAlwaysHighest", out highest);
            var found = level is long ? obj.Database.FindTrimObjectByUri(BaseObjectTypes.SecurityLevel, (long)level) as SecurityLevel : null;
            return new TrimSecurityProfile(obj.Database, found, caveats as long[], highest is bool && (bool)highest);
        }

        internal static void Keep(TrimObject obj, TrimSecurityProfile profile)
        {
            var level = profile?.SecurityLevel;
            obj.Named["SecurityLevel"] = level == null || level.IsNew ? (object)null : level.Uri.Value;
            obj.Named["SecurityCaveats"] = profile == null ? new long[0] : profile.CaveatUris.ToArray();
            obj.Named["SecurityAlwaysHighest"] = profile != null && profile.AlwaysHighest;
        }
    }
}
