// ReSharper disable InconsistentNaming

using System;
using System.Collections;
using System.Collections.Generic;
using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.ServiceModel;
using ServiceStack;
using CommandDef = IXVEVO.GARROLOR.ServiceModel.CommandDef;
using Location = IXVEVO.GARROLOR.SDK.Location;

namespace IXVEVO.GARROLOR.Service
{
    /// <summary>
    /// Provides a connection to a TRIM database.
    /// </summary>
    public interface ITrimDatabaseManager
    {
        #region methods

        /// <summary>
        /// Releases the current database
        /// </summary>
        void DisposeDatabase();

        /// <summary>
        /// Creates a new <see cref="ITrimDatabaseManager"/> using the same authenticated user and database
        /// </summary>
        ITrimDatabaseManager Spawn();

        /// <summary>
        /// Returns the Location of the authenticated user this manager was opened for.
        /// </summary>
        Location GetCurrentUser();

        /// <summary>
        /// Find or Load a TrimMainObject using the request
        /// </summary>
        /// <param name="trimObjectRef">a reference to a TrimObject containing enough information to find the specific TrimMainObject</param>
        /// <returns>a TrimMainObject matching the request</returns>
        SDK.TrimMainObject FindTrimObject(ServiceModel.TrimMainObjectRef trimObjectRef);

        /// <summary>
        /// Takes a service-side TrimMainObject and returns the matching SDK object, creating a new
        /// one when no existing object is found.
        /// </summary>
        SDK.TrimMainObject FindOrCreateTrimObject(ServiceModel.TrimMainObject tmo);

        /// <summary>
        /// Return the TrimMainObject of the specified type and uri
        /// </summary>
        /// <param name="trimType">the type of TRIM object to return</param>
        /// <param name="uri">the uri of the TRIM object to return</param>
        /// <returns>the TrimMainObject identified by the type and uri</returns>
        SDK.TrimMainObject FindTrimObjectByUri(ServiceModel.BaseObjectTypes trimType, long uri);

        /// <summary>
        /// Takes the public service friendly name and returns the SDK version of the FieldDefinition
        /// </summary>
        /// <param name="tmo">The TrimMainObject Owning the Field</param>
        /// <param name="fieldName">The name either the external service friendly name or internal SDK friendly name</param>
        /// <param name="fieldDefinition">The FieldDefinition that will be filled in</param>
        /// <param name="foundUsingUri">Is true when the FieldDefinitions was found using the uri - that is a field of that TrimObject type was found based on the uri. When this is True the Name property will be that of the SDK and may need faling back to the external name using .. tmo.ScreenName(sdk.FieldDefinition.Uri) </param>
        /// <returns>Returns True if found</returns>
        bool FindFieldDefinitionbyServiceName(SDK.TrimObject tmo, string fieldName, out SDK.FieldDefinition fieldDefinition, out bool foundUsingUri);

        /// <summary>
        /// Takes the public service friendly name and returns the SDK version of the FieldDefinition
        /// </summary>
        /// <param name="trimType">The TRIM BaseObjectType of the Field</param>
        /// <param name="fieldName">The service name of the Field</param>
        /// <param name="fieldDefinition">The FieldDefinition that will be filled in</param>
        /// <returns>Returns True if found</returns>
        bool FindFieldDefinitionbyServiceName(SDK.BaseObjectTypes trimType, string fieldName, out SDK.FieldDefinition fieldDefinition);

        /// <summary>
        /// Look for TrimMainObject properties in the source
        /// converting them to TrimObject that can be returned to the client
        /// </summary>
        /// <param name="source">the source object being returned by the public service</param>
        /// <param name="converted">the converted source. This is the same object as the source.
        ///                         If any properties are TrimMainObjects they will be replaced with
        ///                         the <see cref="ServiceModel.TrimMainObjectRef"/> of the converted object <see cref="ServiceModel.TrimObject"/>
        /// </param>
        /// <returns>true if there were conversions, otherwise false</returns>
        bool ToSDKFormat(object source, out object converted);

        /// <summary>
        /// Gets the <see cref="PropertyConverter"/> for the current database
        /// </summary>
        PropertyConverter MakePropertyConverter();

        /// <summary>
        /// Gets a <see cref="SDK.PropertyDef"/> for a SDK <see cref="SDK.PropertyIds"/>
        /// </summary>
        SDK.PropertyDef MakePropertyDef(SDK.PropertyIds propId);

        /// <summary>
        /// Converts a string to a trim type and tries to convert the propertyName
        /// to a writeable <see cref="SDK.PropertyDef"/>
        /// </summary>
        bool TryMakeWriteablePropertyDef(string trimType, string propertyName, out SDK.PropertyDef propertyDef);

        /// <summary>
        /// Returns the message for the requested key.
        /// Primarily this is used to transform a MessageIds.EnumNames key into
        /// a server supported translation
        ///
        /// When the requested key is not known an empty string is returned
        /// </summary>
        /// <param name="messageId"></param>
        /// <returns></returns>
        string GetMessage(SDK.MessageIds messageId);


        /// <summary>
        /// for all <see cref="ServiceModel.TrimMainObjectRef"/> in the properties of the tmo, try to find
        /// the corresponding TRIM object
        /// </summary>
        /// <param name="tmo"></param>
        /// <returns></returns>
        IEnumerable FindTrimObjects(ServiceModel.TrimMainObject tmo);


        /// <summary>
        /// Returns the Location of the request that is the earliest of the
        /// requests for the supplied <see cref="SDK.Record"/>
        ///
        /// NOTE: this will return null when the record is not checked out.
        /// </summary>
        /// <param name="record">the <see cref="SDK.Record"/> to query</param>
        /// <returns><see cref="Location"/> or null</returns>
        Location EarliestRequestor(SDK.Record record);

        /// <summary>
        /// Builds the search clause definitions available for a TRIM object type; tooltips are
        /// included unless withTooltip is false.
        /// </summary>
        ServiceModel.SearchClauseDef[] GetSearchClauses(ServiceModel.BaseObjectTypes trimType, bool withTooltip = true);

        /// <summary>
        /// Returns search clauses and field definitions together for one TRIM object type.
        /// </summary>
        ServiceModel.SearchClauseOrFieldDef[] GetSearchAndfieldClauses(ServiceModel.BaseObjectTypes trimType);

        /// <summary>
        /// Returns the UserOptionSet from the server database
        /// </summary>
        /// <param name="userOptionSet"></param>
        /// <returns></returns>
        object GetOptions(ServiceModel.UserOptionSetIds userOptionSet);

        /// <summary>
        /// Gets the <see cref="CommandDef"/>s for a TRIM object type
        /// </summary>
        /// <param name="trimType">the TRIM object type to get the commands for</param>
        /// <param name="filter">the commands to return</param>
        /// <returns>a list of <see cref="CommandDef"/></returns>
        IList<CommandDef> GetCommandDefs(ServiceModel.BaseObjectTypes trimType, params ServiceModel.CommandIds[] filter);

        /// <summary>
        /// Puts the command into a list where appropriate
        /// </summary>
        /// <param name="trimType"></param>
        /// <returns></returns>
        IList<ServiceModel.MenuItem> GetObjectMenu(ServiceModel.BaseObjectTypes trimType);

        /// <summary>
        /// Reads the web menu held for the given TRIM object.
        /// </summary>
        ServiceModel.MenuPopup GetObjectWebMenu(SDK.TrimObject trimObject);

        /// <summary>
        /// Stores the supplied menu popup as the web menu for the given TRIM object.
        /// </summary>
        void SetObjectWebMenu(SDK.TrimObject trimObject, ServiceModel.MenuPopup menuPopup);

        /// <summary>
        /// Takes a <see cref="ServiceModel.IUserOptions"/> and update the server database with the
        /// user options
        /// </summary>
        /// <param name="options"></param>
        /// <param name="userOptionSetId"></param>
        /// <returns></returns>
        object UpdateUserOptions(ServiceModel.IUserOptions options, SDK.UserOptionSetIds userOptionSetId);

        /// <summary>
        /// Gets the <see cref="SDK.TrimMainObject"/> for a request <see cref="ServiceModel.IMainObjectActionRequest"/>
        /// </summary>
        /// <param name="request">The <see cref="ServiceModel.IMainObjectActionRequest"/> to find the <see cref="SDK.TrimMainObject">TrimObject</see> for</param>
        /// <returns>a <see cref="SDK.TrimMainObject" /> or null if not found</returns>
        SDK.TrimMainObject GetTrimMainObject(ServiceModel.IMainObjectActionRequest request);

        /// <summary>
        /// Compiles a query into a <see cref="ServiceModel.TrimSearchStack"/>
        /// TrimType is a required parameter, and will be assumed to be the type
        /// of object to search for
        /// </summary>
        /// <param name="trimType">the TrimType to search for</param>
        /// <param name="query">a query to compile</param>
        /// <returns><see cref="ServiceModel.TrimSearchStack"/> representing the supplied query</returns>
        ServiceModel.TrimSearchStack ParseSearch(ServiceModel.BaseObjectTypes trimType, string query);

		/// <summary>
		/// Returns the value of the request property
		/// </summary>
		/// <param name="propertySet">The request object</param>
		/// <param name="propertyInfo">The request property</param>
		/// <returns></returns>
		object GetPropertyValue(ServiceModel.PropertySet propertySet, System.Reflection.PropertyInfo propertyInfo);

		/// <summary>
		/// Returns the object definitions for the request
		/// </summary>
		/// <param name="request"></param>
		/// <returns></returns>
		ServiceModel.ObjectDef[] GetObjectDefs(ServiceModel.ObjectDefDetails request);

        /// <summary>
        /// Copies the writable fields from the service request onto the SDK object;
        /// updateFieldValue is called once per field with its name, definition and new value.
        /// </summary>
        void SetWritableFields(ServiceModel.TrimMainObject request, SDK.TrimMainObject tmo, Action<string, SDK.FieldDefinition, SDK.UserFieldValue> updateFieldValue);

        /// <summary>
        /// Gets a thumbnail for the request <see cref="SDK.Record"/>
        ///
        /// Note that callers need to dispose this object
        /// if they do not use it.
        /// </summary>
        /// <param name="record">the record to get the thumbnail for</param>
        /// <returns>The HTTP Content of the thumbnail for the record</returns>
        HttpResult GetThumbnail(SDK.Record record);

        /// <summary>
        /// Converts a TRIM date to a UTC DateTime, so values reaching clients share one time base.
        /// </summary>
        DateTime ToUtc(SDK.TrimDateTime dateTime);

        /// <summary>
        /// Parses a date string into a TrimDateTime.
        /// </summary>
        SDK.TrimDateTime ToTrimDateTime(string dateTime);

        /// <summary>
        /// Converts a DateTime to local time.
        /// </summary>
        DateTime ToLocalTime(DateTime dateTime);

        /// <summary>
        /// Converts a DateTime into the SDK date type.
        /// </summary>
        SDK.TrimDateTime ToTrimDateTime(DateTime dateTime);

        #endregion

    }
}
