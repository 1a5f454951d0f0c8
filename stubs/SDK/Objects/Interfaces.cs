// Stand-in for the records-management SDK and its server: plain and in memory, written from its callers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace IXVEVO.GARROLOR.SDK
{
    /// <summary>Objects that can be put in user labels (and the favorites).</summary>
    public interface ITrimLabels
    {
        void ApplyUserLabel(UserLabel label);
        void DetachUserLabel(UserLabel label);
        void ChangePositionWithinFavorites(int positionChange);
        void ChangePositionWithinUserLabel(UserLabel label, int positionChange);
    }

    public interface ITrimNotes
    {
        string Notes { get; set; }
        void SetNotes(string notes, NotesUpdateType updateType);
        bool CanAddToNotes { get; }
        bool CanModifyExistingNotes { get; }
    }

    public interface ITrimAccessControl
    {
        TrimAccessControlList AccessControlList { get; set; }
    }

    /// <summary>Objects that give new objects made from them a default access control.</summary>
    public interface ITrimAccessControlDefault
    {
        TrimAccessControlList DefaultAccessControlList { get; set; }
    }

    public interface ITrimUserFields
    {
        UserFieldValue GetFieldValue(FieldDefinition field);
        string GetFieldValueAsString(FieldDefinition field, StringDisplayType displayType, bool includeUnits);
        void SetFieldValue(FieldDefinition field, UserFieldValue value);
    }

    /// <summary>Objects that hold an electronic document.</summary>
    public interface ITrimDocument
    {
        bool IsDocumentInClientCache { get; }
        string DocumentPathInClientCache { get; }
    }

    public interface ITrimSecurity
    {
        TrimSecurityProfile SecurityProfile { get; set; }
    }

    public interface ITrimActiveDates
    {
        void SetActiveDateRange(TrimDateTime from, TrimDateTime to);
    }

    /// <summary>A security level and the caveats of an object; a detached value written back through ITrimSecurity.</summary>
    public class TrimSecurityProfile
    {
        readonly Database _database;
        readonly List<long> _caveats;

        internal TrimSecurityProfile(Database database, SecurityLevel level, IEnumerable<long> caveats, bool alwaysHighest)
        {
            _database = database;
            SecurityLevel = level;
            _caveats = caveats == null ? new List<long>() : caveats.ToList();
            AlwaysHighest = alwaysHighest;
        }

        public bool AlwaysHighest { get; set; }

        public SecurityLevel SecurityLevel { get; set; }

        internal IEnumerable<long> CaveatUris => _caveats;

        public IEnumerable<SecurityCaveat> Caveats => _caveats
            .Select(uri => _database.FindTrimObjectByUri(BaseObjectTypes.SecurityCaveat, uri) as SecurityCaveat)
            .Where(c => c != null);

        public void AddCaveat(SecurityCaveat caveat)
        {
            if (caveat != null && !caveat.IsNew && !_caveats.Contains(caveat.Uri.Value))
                _caveats.Add(caveat.Uri.Value);
        }

        public void RemoveCaveat(SecurityCaveat caveat)
        {
            if (caveat != null)
                _caveats.Remove(caveat.Uri.Value);
        }

        /// <summary>The level's name followed by the caveats' names, comma separated.</summary>
        public string AsString => string.Join(", ", new[] { SecurityLevel?.Name }.Concat(Caveats.Select(c => c.Name)).Where(s => !string.IsNullOrEmpty(s)));

        /// <summary>The level's and caveats' abbreviations, as put in an e-mail subject.</summary>
        public string AsEmailString => string.Join(" ", new[] { SecurityLevel?.Abbreviation }.Concat(Caveats.Select(c => c.Abbreviation)).Where(s => !string.IsNullOrEmpty(s)));
    }
}
