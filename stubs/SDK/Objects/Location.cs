// Stand-in for the records-management SDK and its server: plain and in memory, written from its callers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace IXVEVO.GARROLOR.SDK
{
    /// <summary>A person, an organization, a position ...: anything records are kept by or for.</summary>
    public class Location : TrimMainObject, ITrimNotes, ITrimUserFields, ITrimActiveDates, ITrimLabels, ITrimAccessControl
    {
        Location() { }

        public Location(Database database) : base(database)
        {
            IsActive = true;
        }

        public Location(Database database, LocationType locationType) : this(database)
        {
            TypeOfLocation = locationType;
        }

        /// <summary>The stored location with this Uri.</summary>
        public Location(Database database, long uri) : base(database)
        {
            Uri = new TrimURI(uri);
            if (database.FindTrimObjectByUri(BaseObjectTypes.Location, uri) == null)
                throw new TrimException("There is no location with the uri " + uri + ".");
            Refresh();
        }

        public TrimAccessControlList AccessControlList
        {
            get { return ObjectAccessControl.Of(this, BaseObjectTypes.Location); }
            set { ObjectAccessControl.Keep(this, value); }
        }

        public LocationType TypeOfLocation
        {
            get { return Get<LocationType>(PropertyIds.LocationType); }
            set { Set(PropertyIds.LocationType, value); }
        }

        public string LogsInAs
        {
            get { return Get<string>(PropertyIds.LocationLogsInAs); }
            set { Set(PropertyIds.LocationLogsInAs, value); }
        }

        public string Surname
        {
            get { return Get<string>(PropertyIds.LocationSurname); }
            set { Set(PropertyIds.LocationSurname, value); }
        }

        public string GivenNames
        {
            get { return Get<string>(PropertyIds.LocationGivenNames); }
            set { Set(PropertyIds.LocationGivenNames, value); }
        }

        public string Initials
        {
            get { return Get<string>(PropertyIds.LocationInitials); }
            set { Set(PropertyIds.LocationInitials, value); }
        }

        public string IdNumber
        {
            get { return Get<string>(PropertyIds.LocationIdNumber); }
            set { Set(PropertyIds.LocationIdNumber, value); }
        }

        public string EmailAddress
        {
            get { return Get<string>(PropertyIds.Email); }
            set { Set(PropertyIds.Email, value); }
        }

        public TrimDateTime DateOfBirth
        {
            get { return Get<TrimDateTime>(PropertyIds.LocationDateOfBirth) ?? new TrimDateTime(); }
            set { Set(PropertyIds.LocationDateOfBirth, value); }
        }

        /// <summary>"Surname, Given names" for a person, else the name.</summary>
        public string SortName => string.IsNullOrEmpty(Surname)
            ? Name ?? string.Empty
            : string.IsNullOrEmpty(GivenNames) ? Surname : Surname + ", " + GivenNames;

        /// <summary>"Given names Surname" for a person, else the name.</summary>
        public string FullFormattedName => string.IsNullOrEmpty(Surname)
            ? Name ?? string.Empty
            : string.IsNullOrEmpty(GivenNames) ? Surname : GivenNames + " " + Surname;

        public override string NameString => FullFormattedName;

        public bool IsActive
        {
            get { return Get<bool>(PropertyIds.LocationIsActive); }
            private set { Set(PropertyIds.LocationIsActive, value); }
        }

        /// <summary>Whether other locations are members of this one.</summary>
        public override bool PossiblyHasSubordinates => !IsNew && ObjectSupport.All<Location>(Database)
            .Any(l => l.Relationships.Any(r => r.Uri == Uri.Value && r.Type == LocRelationshipType.MemberOf));

        protected override string VerifyProblem() =>
            string.IsNullOrWhiteSpace(Name) && string.IsNullOrWhiteSpace(Surname) ? "A location needs a name." : null;

        public void Deactivate()
        {
            IsActive = false;
        }

        #region permissions

        public bool HasPermission(UserPermissions permission) => (GetNamed<UserPermissions[]>("Permissions") ?? new UserPermissions[0]).Contains(permission);

        public void SetPermission(UserPermissions permission, bool turnOn)
        {
            var current = (GetNamed<UserPermissions[]>("Permissions") ?? new UserPermissions[0]).Where(p => p != permission);
            SetNamed("Permissions", (turnOn ? current.Concat(new[] { permission }) : current).ToArray());
        }

        #endregion

        #region relationships

        /// <summary>A link from this location to another; the default one of a kind is the one used when no other is named.</summary>
        internal sealed class Relationship
        {
            internal Relationship(long uri, LocRelationshipType type, bool isDefault) { Uri = uri; Type = type; IsDefault = isDefault; }
            internal long Uri { get; }
            internal LocRelationshipType Type { get; }
            internal bool IsDefault { get; }
        }

        internal Relationship[] Relationships
        {
            get { return GetNamed<Relationship[]>(nameof(Relationships)) ?? new Relationship[0]; }
            private set { SetNamed(nameof(Relationships), value); }
        }

        public void AddRelationship(Location relatedLocation, LocRelationshipType relationshipType, bool makeThisTheDefaultRelationship)
        {
            ObjectSupport.Require(relatedLocation, MessageIds.RelatedLocationRequired);
            if (relatedLocation.IsNew)
                throw new TrimException("The related location must be saved first.");
            if (ObjectSupport.Same(relatedLocation, this))
                throw new TrimException("A location cannot be related to itself.");
            var kept = Relationships
                .Where(r => !(r.Uri == relatedLocation.Uri.Value && r.Type == relationshipType))
                .Select(r => makeThisTheDefaultRelationship && r.Type == relationshipType ? new Relationship(r.Uri, r.Type, false) : r);
            Relationships = kept.Concat(new[] { new Relationship(relatedLocation.Uri.Value, relationshipType, makeThisTheDefaultRelationship) }).ToArray();
        }

        public void RemoveRelationship(Location relatedLocation)
        {
            ObjectSupport.Require(relatedLocation, MessageIds.kMsgRemoveLocationToAttach);
            Relationships = Relationships.Where(r => r.Uri != relatedLocation.Uri.Value).ToArray();
        }

        public void RemoveRelationship(Location relatedLocation, LocRelationshipType relationshipType)
        {
            ObjectSupport.Require(relatedLocation, MessageIds.kMsgRemoveLocationToAttach);
            Relationships = Relationships.Where(r => !(r.Uri == relatedLocation.Uri.Value && r.Type == relationshipType)).ToArray();
        }

        public void RemoveAllRelationships()
        {
            Relationships = new Relationship[0];
        }

        #endregion

        #region addresses

        protected internal override TrimChildObjectList NewChildList(BaseObjectTypes childType) =>
            childType == BaseObjectTypes.LocationAddress ? new LocationAddresses(this) : base.NewChildList(childType);

        public LocationAddresses ChildAddresses => (LocationAddresses)GetChildObjectList(BaseObjectTypes.LocationAddress);

        #endregion

        #region interfaces

        public string Notes
        {
            get { return GetNamed<string>(nameof(Notes)) ?? string.Empty; }
            set { SetNamed(nameof(Notes), value); }
        }

        public void SetNotes(string notes, NotesUpdateType updateType) => Notes = ObjectSupport.UpdateNotes(Notes, notes, updateType);
        public bool CanAddToNotes => IsActive;
        public bool CanModifyExistingNotes => IsActive;

        public UserFieldValue GetFieldValue(FieldDefinition field) => UserFieldStore.Get(this, field);
        public string GetFieldValueAsString(FieldDefinition field, StringDisplayType displayType, bool includeUnits) => UserFieldStore.GetAsString(this, field);
        public void SetFieldValue(FieldDefinition field, UserFieldValue value) => UserFieldStore.Set(this, field, value);

        public TrimDateTime DateActiveFrom => Get<TrimDateTime>(PropertyIds.LocationDateActiveFrom) ?? new TrimDateTime();
        public TrimDateTime DateActiveTo => Get<TrimDateTime>(PropertyIds.LocationDateActiveTo) ?? new TrimDateTime();

        public void SetActiveDateRange(TrimDateTime from, TrimDateTime to)
        {
            if (ObjectSupport.IsSet(from) && ObjectSupport.IsSet(to) && from.ToDateTime() > to.ToDateTime())
                throw new TrimException("The start of the active date range is after its end.");
            Set(PropertyIds.LocationDateActiveFrom, from ?? new TrimDateTime());
            Set(PropertyIds.LocationDateActiveTo, to ?? new TrimDateTime());
        }

        public void ApplyUserLabel(UserLabel label) => UserLabel.Apply(label, this);
        public void DetachUserLabel(UserLabel label) => UserLabel.Detach(label, this);
        public void ChangePositionWithinFavorites(int positionChange) => UserLabel.MoveInFavorites(this, positionChange);
        public void ChangePositionWithinUserLabel(UserLabel label, int positionChange) => UserLabel.Move(label, this, positionChange);

        #endregion
    }

    /// <summary>A street or postal address of a location; its parts are read and written by property id.</summary>
    public class LocationAddress : TrimChildObject
    {
        public AddressTypes AddressType
        {
            get { return Get<AddressTypes>(PropertyIds.AddressType); }
            set { Set(PropertyIds.AddressType, value); }
        }

        public string Street
        {
            get { return Get<string>(PropertyIds.Street); }
            set { Set(PropertyIds.Street, value); }
        }

        public string City
        {
            get { return Get<string>(PropertyIds.City); }
            set { Set(PropertyIds.City, value); }
        }

        public string Region
        {
            get { return Get<string>(PropertyIds.Region); }
            set { Set(PropertyIds.Region, value); }
        }

        public string Zip
        {
            get { return Get<string>(PropertyIds.Zip); }
            set { Set(PropertyIds.Zip, value); }
        }

        public string Country
        {
            get { return Get<string>(PropertyIds.Country); }
            set { Set(PropertyIds.Country, value); }
        }

        public string Postal
        {
            get { return Get<string>(PropertyIds.Postal); }
            set { Set(PropertyIds.Postal, value); }
        }

        public override string NameString => string.Join(", ", new[] { AddressType == AddressTypes.Postal ? Postal : Street, City, Region, Zip, Country }.Where(s => !string.IsNullOrEmpty(s)));
    }

    public class LocationAddresses : TrimChildObjectList
    {
        internal LocationAddresses(Location owner) : base(owner, BaseObjectTypes.LocationAddress) { }

        /// <summary>The latest address of the type, or null.</summary>
        public LocationAddress GetCurrentAddress(AddressTypes addressType) =>
            this.OfType<LocationAddress>().LastOrDefault(a => a.AddressType == addressType);

        public new LocationAddress New() => Add(new LocationAddress());
    }

    /// <summary>An electronic address (e-mail) of a location.</summary>
    public class LocationEAddress : TrimMainObject
    {
        LocationEAddress() { }

        public LocationEAddress(Database database) : base(database) { }

        public Location Location
        {
            get { return Get<Location>(PropertyIds.LocationEAddressLocation); }
            set { Set(PropertyIds.LocationEAddressLocation, value); }
        }

        public string EmailAddress => Get<string>(PropertyIds.LocationEAddressEmailAddress);

        public EmailAddressType EmailAddressType => Get<EmailAddressType>(PropertyIds.LocationEAddressEmailAddressType);

        public override string NameString => string.IsNullOrEmpty(Name) ? EmailAddress ?? string.Empty : Name + " <" + EmailAddress + ">";

        public void SetEmailAddress(string emailAddress, string emailName, EmailAddressType emailAddressType)
        {
            if (string.IsNullOrWhiteSpace(emailAddress))
                throw new TrimException("An e-mail address is required.");
            Set(PropertyIds.LocationEAddressEmailAddress, emailAddress);
            Name = emailName;
            Set(PropertyIds.LocationEAddressEmailAddressType, emailAddressType);
        }
    }
}
