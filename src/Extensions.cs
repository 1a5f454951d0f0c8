/*
 * Extension helpers that carry values between the service's request and model types and the SDK's
 * database objects. Request helpers read path info, headers, form and query values into request
 * objects such as record Uris, custom field parameters, search requests and download requests.
 * Lookup helpers turn ids, search strings, clause names and property names into SDK objects or
 * enum values, often trying a plain parse first and then the name prefixed with the object type.
 * Response helpers build child searches, converted search responses, enumeration item lists and
 * object definitions. The one piece of shared state is a lazily built cache of custom property
 * field names, reused by every AddCustomParameters call.
 */
namespace IXVEVO.GARROLOR.Service {
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using System.Reflection;
    using ServiceStack;
    using ServiceStack.Web;
    using System.Runtime.Serialization;
    using SDK = IXVEVO.GARROLOR.SDK;
    using ServiceModel = IXVEVO.GARROLOR.ServiceModel;
    using IXVEVO.GARROLOR.Framework.Services;
    using IXVEVO.GARROLOR.Services;
    using IXVEVO.GARROLOR.Services.Common;
    using IXVEVO.GARROLOR.Web.Configuration;
    using IXVEVO.GARROLOR.Service.Interfaces;
    using ServiceStack.Text;

    public static class Extensions {

        /// <summary>
        /// Type.GetMethod returns null when no public static method has this name, and throws
        /// AmbiguousMatchException when several overloads match.
        /// </summary>
        public static MethodInfo GetPublicStaticMethod(this Type type, string methodName) {
            return type.GetMethod(methodName, BindingFlags.Public | BindingFlags.Static);
        }

		/// <summary>
		/// Fills Uri only when it is still 0. The path must have exactly two non-empty segments
		/// with a numeric last one. For example, "/Record/123" sets 123, while "/Record/123/x" or
		/// "/Record/abc" leave Uri at 0.
		/// </summary>
		public static void setUriFromRequest(this ServiceModel.Record record, IRequest request) {
			if (record.Uri == 0) {
				var tmp = request.PathInfo.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
				long id;
				if (tmp.Length == 2 && long.TryParse(tmp[tmp.Length - 1], out id)) {
					record.Uri = id;
				}
			}
		}

		/// <summary>
		/// A header of this name takes precedence over a query or form parameter of the same name.
		/// The result is null when neither is present.
		/// </summary>
		public static string GmtParameter(this IRequest request) {
			return request.Headers["gmtOffset"] ?? request.GetParam("gmtOffset");
		}

		/// <summary>
		/// A reference counts as empty only when it has neither a Uri nor a search string to find
		/// by.
		/// </summary>
		public static bool IsNull(this ServiceModel.TrimMainObjectRef trimObjectRef) {
			return trimObjectRef.Uri == 0 && string.IsNullOrEmpty(trimObjectRef.FindBy);
		}

		/// <summary>
		/// True only for types carrying MainActionRouteAttribute whose IsGet is false. Types
		/// without the attribute return false.
		/// </summary>
		public static bool IsMainObjectAction(this System.Type type) {
			if (type.HasAttribute<ServiceModel.MainActionRouteAttribute>() 
				&& !type.FirstAttribute<ServiceModel.MainActionRouteAttribute>().IsGet) {
				return true;
			}

			return false;
		}
		public static string GetServiceName(this IXVEVO.GARROLOR.SDK.FieldDefinition fld) {
			return fld.SearchClauseName;
		}

		/// <summary>
		/// RawAndConverted satisfies both this check and IncludeStringProperty. PropertyValue must
		/// have a value here, because reading Value of an empty nullable throws.
		/// </summary>
		public static bool IncludeRawProperty(this ServiceModel.IMainObjectRequest request) {
			return request.PropertyValue.Value == ServiceModel.PropertyType.RawAndConverted || request.PropertyValue.Value == ServiceModel.PropertyType.Raw;
		}

		public static bool IncludeStringProperty(this ServiceModel.IMainObjectRequest request) {
			return request.PropertyValue.Value == ServiceModel.PropertyType.RawAndConverted || request.PropertyValue.Value == ServiceModel.PropertyType.String;
		}

		/// <summary>
		/// Built on the first call and never rebuilt, so custom properties registered after that
		/// first call are not picked up.
		/// </summary>
		private static string[] customPropertyFields;

		internal static string[] GetCustomPropertyFields() {
			if (customPropertyFields == null) {
				List<string> fields = new List<string>();
				 
				foreach (var cp in PropertyFactory.CustomProperties) {
					if (cp.Parameters != null) {
						foreach (var prop in cp.Parameters.GetProperties()) {
							// Each public property of a Parameters type contributes its DataMember
							// name. A property lacking DataMemberAttribute makes the as-cast yield
							// null, and reading Name then throws.
							fields.Add((prop.GetCustomAttributes(typeof(DataMemberAttribute), false).FirstOrDefault() as DataMemberAttribute).Name);
						}
					}
				}
				customPropertyFields = fields.ToArray();
			}
			return customPropertyFields;
		}

		/// <summary>
		/// Creates the dictionary only if it is absent, so later calls add into the same instance.
		/// Dictionary.Add throws if a matching key is already present.
		/// </summary>
		internal static void AddCustomParameters(this ServiceModel.IMainObjectRequest mo, INameValueCollection collection) {
			
			if (mo.CustomFieldParameters == null) {
				mo.CustomFieldParameters = new Dictionary<string, string>();
			}
			var keys = collection.AllKeys;
			var customparams = GetCustomPropertyFields();
			foreach (var cp in customparams) {
				// LINQ Contains on the key array uses exact, case-sensitive string equality.
				if (keys.Contains(cp)) {
					mo.CustomFieldParameters.Add(cp, collection[cp]);
				}
			}
		}

		/// <summary>
		/// Builds a search for children of the given type, seeded from the parent request's
		/// property selection and display settings.
		/// </summary>
		public static ServiceModel.TrimMainObjectSearch makeChildRequest(this ServiceModel.IMainObjectRequest request, ServiceModel.BaseObjectTypes childType) {

			// Raw is only a starting value; it is overwritten with the parent's PropertyValue
			// before returning.
			ServiceModel.TrimMainObjectSearch retVal = new ServiceModel.TrimMainObjectSearch {
				TrimType = childType,
				PropertyValue = ServiceModel.PropertyType.Raw
			};
			retVal.PropertySets = new List<string>();
			if (request.PropertySets != null) {
				request.PropertySets.ForEach(p => {
					// The parent's "Detailed" set becomes "DataGridVisible" for children. Every
					// other set name is copied unchanged.
					if (p == "Detailed") {
						retVal.PropertySets.Add("DataGridVisible");
					} else {
						retVal.PropertySets.Add(p);
					}
				});
			}
			var childProperties = request.Properties ?? new List<string>();
			// Keeps only parent properties whose names start with the child type's name. For a
			// Location child, "LocationName" stays and "RecordTitle" is dropped.
			childProperties = childProperties.Where(p => p.StartsWith(childType.ToString())).ToList();
			var requestDescendantProperties = request.DescendantProperties ?? new List<string>();
			// Descendant properties are added without the prefix filter, and Union drops names
			// that appear in both lists.
			childProperties.Union(requestDescendantProperties).ToList().ForEach(p => {
				retVal.Properties.Add(p);
			});

			// With nothing selected at all, the child search falls back to the "All" property set.
			if (retVal.PropertySets.Count == 0 && retVal.Properties.Count == 0) {
				retVal.PropertySets.Add("All");
			}

			// just use the top level objects' setting
			retVal.PropertyValue = request.PropertyValue;
			retVal.StringDisplayType = request.StringDisplayType;
			return retVal;
		}

		/// <summary>
		/// A null argument, or one with neither DateTime nor StringValue, yields a default
		/// SDK.TrimDateTime. DateTime wins when both are set.
		/// </summary>
		public static SDK.TrimDateTime ToTrimDateTime(this ServiceModel.TrimDateTime dateTime, SDK.Database database) {

			ITrimDatabaseManager mgr = new TrimDatabaseManager(database);
			if (dateTime != null) {
				if (dateTime.DateTime.HasValue) {
					return mgr.ToTrimDateTime(dateTime.DateTime.Value);
				} else {
					if (dateTime.StringValue != null) {
						return mgr.ToTrimDateTime(dateTime.StringValue);
					}
				}
			}
			return new SDK.TrimDateTime();

		}

    /// <summary>
    /// Resolution runs in three steps. It first tries the SDK's name lookup, then the enum member
    /// name, then the type name joined to the clause name. For type Record and clause "Title", the
    /// third attempt parses "RecordTitle". A result of 0 means every attempt failed.
    /// </summary>
    public static SDK.SearchClauseIds ToSearchClauseId(this string clauseName, SDK.BaseObjectTypes trimType, SDK.Database database) {
      var retVal = SDK.SearchClauseDef.FindSearchClauseIdFromString(clauseName, trimType, database);

      if (retVal == 0) {
				// This TryParse overload is case-sensitive, also accepts numeric strings, and
				// leaves retVal at 0 on failure, so the next check still runs.
				Enum.TryParse(clauseName, out retVal);
			}
			if (retVal == 0) {
				Enum.TryParse(trimType.ToString() + clauseName, out retVal);
			}

			// RecordCabinetIdentifier is mapped onto RecordCabinet.
			if (retVal == SDK.SearchClauseIds.RecordCabinetIdentifier) {
				return SDK.SearchClauseIds.RecordCabinet;
      }


			return retVal;
		}

		/// <summary>
		/// Matching ignores case and also accepts numeric strings. An unknown name throws
		/// ArgumentException rather than returning a default.
		/// </summary>
		public static ServiceModel.BaseObjectTypes ToBaseObjectType(this string str) {
			return (ServiceModel.BaseObjectTypes)Enum.Parse(typeof(ServiceModel.BaseObjectTypes), str, true);
		}

		/// <summary>
		/// Tries the bare name first, then the name prefixed with trimType, both ignoring case. If
		/// neither matches, the default (0) is returned.
		/// </summary>
		public static SDK.PropertyIds ToPropertyId(this string propName, string trimType) {
			var property = default(SDK.PropertyIds);
			if (Enum.TryParse<SDK.PropertyIds>(propName, true, out property)) {
				return property;
			}
			propName = trimType + propName;

			Enum.TryParse<SDK.PropertyIds>(propName, true, out property);
			return property;
		}

		/// <summary>
		/// An Id that parses as a property id becomes a property definition. Because TryParse
		/// accepts digits, an Id like "12" is taken as property 12.
		/// </summary>
		public static SDK.PropertyOrFieldDef ToSDK(this ServiceModel.PropertyOrFieldDef propDef,SDK.BaseObjectTypes trimType, SDK.Database database) {
			SDK.PropertyIds propertyId = default(SDK.PropertyIds);

			if (Enum.TryParse<SDK.PropertyIds>(propDef.Id, true, out propertyId)) {
				return new SDK.PropertyOrFieldDef(
					new SDK.PropertyDef(
						propertyId,
						database
					));
			}
			// it then must be a field
			var fieldName = propDef.Id;
			// The configured field prefix is optional and is stripped before looking the field up
			// by its search clause name.
			if (fieldName.StartsWith(ServiceDefaults.Instance.FieldPrefix)) {
				fieldName = fieldName.Substring(ServiceDefaults.Instance.FieldPrefix.Length);
			}

			var field = SDK.FieldDefinition.FindFieldBySearchClauseName(database, trimType, fieldName);

			if (field != null) {
				return new SDK.PropertyOrFieldDef(field);
			}
			// Null when the Id is neither a property id nor a known field for this type.
			return null;


		}

		/// <summary>
		/// Maps only readable public properties that carry DataMemberAttribute. Each key is the
		/// camel-cased DataMember name, or the property name when the attribute has no name. For
		/// example, a property with DataMember Name "Title" gets key "title". Because lookup
		/// ignores case, a later property with the same key replaces an earlier one.
		/// </summary>
		public static Dictionary<string, PropertyInfo> getPropertyInfos(this System.Type requestType) {
			var properties = new Dictionary<string, PropertyInfo>(PclExport.Instance.InvariantComparerIgnoreCase);

			var publicProperties = requestType.GetPublicProperties();
			foreach (var publicProperty in publicProperties) {
				var propertyName = publicProperty.Name;

				if (publicProperty.CanRead && publicProperty.IsDefined(typeof(DataMemberAttribute), true)) {
					var dm = publicProperty.FirstAttribute<DataMemberAttribute>();
					if (!string.IsNullOrEmpty(dm.Name)) propertyName = dm.Name;
					properties[propertyName.ToCamelCase()] = publicProperty;
				}
			}
			return properties;
		}

		/// <summary>
		/// The enum name becomes the type prefix for the string-based overload.
		/// </summary>
		public static SDK.PropertyIds ToPropertyId(this string propName, SDK.BaseObjectTypes trimType) {
			return ToPropertyId(propName, trimType.ToString());
		}

		public static SDK.PropertyIds ToPropertyId(this string propName, SDK.UserOptionSetIds trimType) {
			return ToPropertyId(propName, trimType.ToString());
		}



		/// <summary>
		/// A positive Uri loads the existing object. Records with CreateFromCheckinStyle are set up
		/// from that check-in style and the uploaded file. Anything else is built fresh by the
		/// converter registered for its type.
		/// </summary>
		public static SDK.TrimMainObject FindOrCreateTrimObject(this ServiceModel.TrimMainObject trimObject, SDK.Database database) {
			if (trimObject.Uri > 0) {
				return database.FindTrimObjectByUri((SDK.BaseObjectTypes)trimObject.TrimType, trimObject.Uri);
			}
			// special case is Record Creation
			if (trimObject is ServiceModel.Record) {
				
				if ((trimObject as ServiceModel.Record).CreateFromCheckinStyle.HasValue) {
					var record = trimObject as ServiceModel.Record;
					// TempFile resolves FilePath against the configured upload base path for the
					// current user. AllowRootedPath is called only when the service runs as a
					// native client.
					var filepath = new TempFile(record.FilePath, false, ConfigManager.GetConfig().UploadBasePath, database.CurrentUser);
					if (ConfigManager.GetConfig().IsRunningAsNativeClient) {
						filepath.AllowRootedPath();
					}
					var checkinStyle = database.FindTrimObjectByUri(SDK.BaseObjectTypes.CheckinStyle, record.CreateFromCheckinStyle.Value) as SDK.CheckinStyle;
					if (checkinStyle == null) {
						// A check-in style Uri that matches nothing raises ApplicationException
						// naming the requested value.
						throw new ApplicationException(string.Format("Checkin Style not found {0}.", record.CreateFromCheckinStyle));
					}
					return checkinStyle.SetupNewRecord(new SDK.InputDocument(filepath.Path));
				}
			}
			// load a new object - see if there is a constructor
			return DefaultTrimMainObjectConverter.Load(trimObject.TrimType).Construct(database, trimObject);
		}

		/// <summary>
		/// Numeric ids set Uri; all others set FindBy. "0" sets Uri to 0 without a FindBy, so
		/// IsNull reports true. "-5" sets a negative Uri, which FindTrimObject treats like having
		/// no Uri.
		/// </summary>
		public static void ParseTrimId(this ServiceModel.TrimMainObjectRef trimObjectRef, string id) {
			long numericId = 0;
			if (long.TryParse(id, out numericId)) {
				trimObjectRef.Uri = numericId;
			} else {
				trimObjectRef.FindBy = id;
			}
		}

		/// <summary>
		/// "me" is matched case-insensitively, and only for Location, where it resolves to the
		/// current user.
		/// </summary>
		public static SDK.TrimMainObject FindTrimObject(this ServiceModel.TrimMainObjectByUri request, SDK.Database database) {
			// for some objects "me" means only the current one
			if (!string.IsNullOrEmpty(request.Id) && request.Id.ToLower() == "me" && request.TrimType == ServiceModel.BaseObjectTypes.Location) {
				return database.CurrentUser;
			}

			var trimObjectRef = new ServiceModel.TrimMainObjectRef() {
				TrimType = request.TrimType
			};
			// A null Id fails TryParse and leaves FindBy null, so the lookup below throws.
			ParseTrimId(trimObjectRef, request.Id);
			return trimObjectRef.FindTrimObject(database);
		}
		/// <summary>
		/// A positive Uri is looked up directly. Otherwise FindBy is run as a search string and
		/// must match exactly one object. No match, several matches, or a Uri that finds nothing
		/// all end in the exception at the bottom.
		/// </summary>
		public static SDK.TrimMainObject FindTrimObject(this ServiceModel.TrimMainObjectRef trimObjectRef, SDK.Database database) {

			if (trimObjectRef.Uri > 0) {
				var tmo = database.FindTrimObjectByUri((SDK.BaseObjectTypes)trimObjectRef.TrimType, trimObjectRef.Uri);
				if (tmo != null) {
					return tmo;
				}
			} else {
				if (!string.IsNullOrEmpty(trimObjectRef.FindBy)) {
					var search = new SDK.TrimMainObjectSearch(database, (SDK.BaseObjectTypes)trimObjectRef.TrimType);
					search.SetSearchString(trimObjectRef.FindBy);

					// Fetching at most two Uris is enough to tell a unique match from an ambiguous
					// one.
					var uris = search.GetResultAsUriArray(2);
					if (uris.Length == 1) {
						return database.FindTrimObjectByUri((SDK.BaseObjectTypes)trimObjectRef.TrimType, uris[0]);
					}
				}
			}
			// The message shows FindBy when it is set, otherwise the Uri.
			throw new ApplicationException(string.Format(Strings.Error_Unable_To_Find_Object, trimObjectRef.FindBy ?? trimObjectRef.Uri.ToString()));
    }

		/// <summary>
		/// Any exception from the lookup, including an ambiguous search, leads to a newly
		/// constructed object of the same type carrying the requested Uri.
		/// </summary>
		public static SDK.TrimMainObject FindOrCreateTrimObject(this ServiceModel.TrimMainObjectRef trimObjectRef, SDK.Database database) {
			try {
				return trimObjectRef.FindTrimObject(database);
			} catch {
				// could not find any trm object, so just construct an empty one - with the
				// same URI passed - which may or may not be empty

				var tmo = new ServiceModel.TrimMainObject(trimObjectRef.TrimType) {
					Uri = trimObjectRef.Uri
				};

				return DefaultTrimMainObjectConverter.Load(trimObjectRef.TrimType).Construct(database, tmo);
			}
		}

		public static string GetMimeType(this SDK.Record record) {
			// Uses the record's own MIME type first, then ServiceStack's lookup by file extension,
			// then "application/octet-stream". The result is always lowercased.
			var contentType = !string.IsNullOrEmpty(record.MimeType) ? record.MimeType : !string.IsNullOrEmpty(record.Extension) ? MimeTypes.GetMimeType(record.Extension) : "application/octet-stream";
			return contentType.ToLower();
		}

		public static ServiceModel.FormEnumItem[] GetFormEnumItems(this ServiceModel.AllEnumerations emumName, SDK.Database database, ServiceModel.EnumItemList trimItems = null) {
			if (trimItems == null) {
				// When no items are passed, loads just this enumeration, excluding unedited custom
				// values.
				trimItems = new ServiceModel.AllEnumerations[] { emumName }.GetEnumItems(database, true)[emumName];
			}
			return trimItems.Select(ee => new ServiceModel.FormEnumItem { Name = ee.Name, Caption = ee.Caption }).ToArray();
		}

		/// <summary>
		/// Walks every ServiceModel enumeration value and looks up the SDK type with the same name.
		/// Values of 0 and names without a matching type are skipped. A null or empty filter
		/// includes every remaining enumeration.
		/// </summary>
		public static ServiceModel.EnumItemDetailDictionary GetEnumItems(this ServiceModel.AllEnumerations[] allEnums, SDK.Database database, bool excludeUneditedCustomValues) {

			ServiceModel.EnumItemDetailDictionary retVal = new ServiceModel.EnumItemDetailDictionary();
			foreach (int e in System.Enum.GetValues(typeof(ServiceModel.AllEnumerations))) {
				var enumType = typeof(SDK.AllEnumerations).Assembly.GetType(typeof(SDK.AllEnumerations).Namespace + "." + ((SDK.AllEnumerations)e).ToString());

				if (enumType != null && e != 0) {
					// there are some enums in AllEnumerations that do not have an associated type
					// so this is a way to filter
					if (allEnums == null || allEnums.Length == 0 || allEnums.Contains((ServiceModel.AllEnumerations)e)) {
						var trimEnum = new SDK.Enum((SDK.AllEnumerations)e, database);
						// Each item's Name comes from System.Enum.GetName on the SDK type, so
						// values with no named member get a null Name.
						retVal[(ServiceModel.AllEnumerations)trimEnum.EnumType] = new ServiceModel.EnumItemList(
							trimEnum.GetItemArray(null, excludeUneditedCustomValues).Select(ei => 
                new ServiceModel.EnumItem {
									Caption = ei.Caption,
									HasBeenCustomised = ei.HasBeenCustomised,
									Icon = ei.Icon,
									IsACustomValue = ei.IsACustomValue,
									IsValid = ei.IsValid,
									Name = System.Enum.GetName(enumType, ei.Value),
									Value = ei.Value
								})
							);
					}
				}
			}
			return retVal;
		}

		internal static string GetUserUploadFolder(this SDK.Location forUser) {
			// Produces "ForUser" followed by the user's Uri, joined with the platform's path
			// separator.
			return System.IO.Path.Combine("ForUser", forUser.Uri.ToString());
		}

		public static string ToCheckinAs(this string fileName) {
			
			return "ServiceUpload/" + fileName;
		}

		/// <summary>
		/// An explicit CheckinAs on the request wins over the checkinAs argument, and only the
		/// argument is prefixed with "ServiceUpload/". Without request values, a new revision is
		/// made and the record is not kept booked out. A given ContentType replaces the record's
		/// MimeType before the document is set.
		/// </summary>
		internal static void DoCheckin(this SDK.Record record, string path, ServiceModel.Record request, string ContentType = null, string checkinAs = null) {
			var doc = new SDK.InputDocument(path);
			if (!string.IsNullOrEmpty(request.DocumentHash)) {
				doc.VerificationHash = request.DocumentHash;
			}
			if (!string.IsNullOrEmpty(request.CheckinAs)) {
				doc.CheckinAs = request.CheckinAs;
			} else {
				if (checkinAs != null) {
					doc.CheckinAs = checkinAs.ToCheckinAs();
				}
			}
			bool newVersion = true;
			bool keepBookedOut = false;
			if (!string.IsNullOrEmpty(request.ConversationId)) {
				doc.ConversationId = request.ConversationId;
			}
			if (request.makeNewRevision.HasValue) {
				newVersion = request.makeNewRevision.Value;
			}
			if (request.keepBookedOut.HasValue) {
				keepBookedOut = request.keepBookedOut.Value;
			}
			if (!string.IsNullOrEmpty(ContentType)) {
				record.MimeType = ContentType;
			}
			record.SetDocument(doc, newVersion, keepBookedOut, request.comments);
		}

		/// <summary>
		/// Form field "q" replaces the search string only when it is present. IncludePropertyDefs
		/// becomes true when the query string has that key, even with an empty value, and false
		/// otherwise.
		/// </summary>
		public static ServiceModel.TrimMainObjectSearch ToSearchRequest(this ServiceModel.TrimMainObjectSearch searchRequest, ServiceModel.IServiceRequest request, IRequest req) {
			if(req != null) {
				var form = req.FormData;
				if(form != null && form["q"] != null) {
					searchRequest.q = form["q"];
				}
				searchRequest.IncludePropertyDefs = req.QueryString.Get("IncludePropertyDefs") != null;

			} 
			if (request is ServiceModel.IMainObjectRequest) {
				var mainObjectrequest = request as ServiceModel.IMainObjectRequest;
				searchRequest.Properties = mainObjectrequest.Properties;
				searchRequest.DescendantProperties = mainObjectrequest.DescendantProperties;
				// PropertyValue is copied only when the request sets it, keeping the search's own
				// value otherwise. StringDisplayType falls back to Default.
				if (mainObjectrequest.PropertyValue.HasValue) {
					searchRequest.PropertyValue = mainObjectrequest.PropertyValue;
				}
				searchRequest.StringDisplayType = mainObjectrequest.GetStringDisplayType();
				searchRequest.PropertySets = mainObjectrequest.PropertySets;
			}
			return searchRequest;
		}

		/// <summary>
		/// Only the first file is examined: an empty array, or a first file without a name, counts
		/// as empty.
		/// </summary>
		public static bool isEmpty(this IHttpFile[] files) {
			if (files.Length == 0) {
				return true;
			} else {
				return string.IsNullOrEmpty(files[0].FileName);
			}
		}
		/// <summary>
		/// Passing an earlier response appends to it, so Results and TotalResults accumulate across
		/// calls. The PropertyBuilder is registered with PropList before conversion. Property
		/// definitions are added only when the filter asks for them.
		/// </summary>
		public static ServiceModel.TrimMainObjectSearchResponse<T> MakeResponse<T>(this SDK.TrimMainObject tmo, PropertyConverter propertyConverter, ServiceModel.IMainObjectRequest propertyFilter, ServiceModel.TrimMainObjectSearchResponse<T> retVal = null)
			where T : ServiceModel.TrimMainObject {
			
			var properties = new PropertyBuilder(tmo, propertyFilter);
      propertyConverter.PropList.addProperty(propertyFilter.TrimType, properties);
      

			var item = propertyConverter.Convert(tmo, propertyFilter, properties) as T;
			if (retVal == null) {
				retVal = new ServiceModel.TrimMainObjectSearchResponse<T>() {
					Results = new List<T>()
				};
				retVal.ResponseStatus = new ResponseStatus();
			}
			retVal.Results.Add(item);
			retVal.TotalResults++;

			if (propertyFilter.IncludePropertyDefs) {
				using (var db = tmo.Database) {
					retVal.PropertiesAndFields = propertyConverter.PropList.getPropertiesAndFields(db);
				}
			}
			return retVal;
		}


		public static string[] ItemsAsArray(this SDK.LookupSet lookupSet) {
			// The limit comes from the resolved service defaults. Items are read sorted by
			// lkiName, and reading stops once that many names are collected.
			var childCollectionLimit = HostContext.AppHost.TryResolve<IServiceDefaultsFactory>().GetDefaults().ChildCollectionLimit;


			List<string> retval = new List<string>();
			using (var db = lookupSet.Database) {
				var search = new SDK.TrimMainObjectSearch(db, SDK.BaseObjectTypes.LookupItem);
				var sc = new SDK.TrimSearchClause(db, SDK.BaseObjectTypes.LookupItem, SDK.SearchClauseIds.InLookupSet);
				sc.SetCriteriaFromObject(lookupSet);
				search.AddSearchClause(sc);
				search.SetPurpose(2, lookupSet);
				search.SetSortString("lkiName");
				int i = 0;
				foreach (SDK.LookupItem item in search) {
					retval.Add(item.NameString);
					i++;
					// The check comes after the increment, so a limit of 10 yields 10 names. A
					// limit of 0 or less is never reached, so all items are returned.
					if (i == childCollectionLimit) {
						break;
					}
				}

				return retval.ToArray();
			}
		}

		/// <summary>
		/// An unset display type is reported as Default.
		/// </summary>
		public static ServiceModel.StringDisplayType GetStringDisplayType(this ServiceModel.IMainObjectRequest request) {
			if (!request.StringDisplayType.HasValue) {
				return ServiceModel.StringDisplayType.Default;
			}
			return request.StringDisplayType.Value;
		}

		/// <summary>
		/// Handles only URLs containing "/file/" (case-insensitive) and returns null for all
		/// others. Segments after "record" form the id until "file" appears. The next segment is
		/// the download type, and each later segment becomes ResourceId, pushing the previous one
		/// into Path. For ".../Record/12/34/File/X/a/b", Id is "12/34", the type comes from X, Path
		/// is "a" and ResourceId is "b".
		/// </summary>
		public static ServiceModel.RecordDownload ToDownloadRequest(this IRequest request) {
			// intercept the redirect from IIS and create the request from the primary url
			var absoluteURi = request.AbsoluteUri;
			if (absoluteURi.ToLower().Contains("/file/")) {

				// redirect rule has been hit, the url will be different
				var retVal = new ServiceModel.RecordDownload();
				var segments = absoluteURi.Split(new char[] { '/' });
				var idParts = new List<string>();
				bool isId = false;
				bool isFileFormat = false;
				bool isResource = false;

				var format = ServiceModel.DownloadType.Default;
				foreach (var p in segments) {
					// The resource check runs before the format check, so the format segment
					// itself never becomes a resource.
					if (isResource) {
						if (!string.IsNullOrEmpty(retVal.ResourceId)) {
							retVal.Path = retVal.ResourceId;
						}
						retVal.ResourceId = p;
					}
					if (isFileFormat) {
						// An unknown download type name throws from Enum.Parse.
						format = (ServiceModel.DownloadType)Enum.Parse(typeof(ServiceModel.DownloadType), p, true);
						isFileFormat = false;
						isResource = true;
					}
					// The "file" check runs before the id check, so "file" is never added to the
					// id.
					if (p.EqualsIgnoreCase("file")) {
						isId = false;
						isFileFormat = true;
					}
					if (isId) {
						idParts.Add(p);
					}
          if (p.EqualsIgnoreCase("record")) {
						isId = true;
					}
				}
				retVal.Id = string.Join("/", idParts);
				retVal.DownloadType = format;


				return retVal;
			}
			return null;
		}

    /// <summary>
    /// Wraps the arguments in an ObjectDefDetails request and uses the general overload.
    /// </summary>
    public static ServiceModel.ObjectDef[] GetObjectDefs(this ServiceModel.TrimObjectType trimObjectType, bool includeForms,bool includeSearchForms, SDK.Database database) {
      return GetObjectDefs(new ServiceModel.ObjectDefDetails() {
				ObjectType = trimObjectType,
				IncludeDataEntryForms = includeForms,
				IncludeDefaultSearchForms = includeSearchForms
			}, database);

		}

		/// <summary>
		/// Converts the field definition through the property converter using only the "Defs"
		/// property set.
		/// </summary>
		public static ServiceModel.FieldDefinitionRef ToModel(this SDK.FieldDefinition fieldDef) {

			var search = new ServiceModel.TrimMainObjectSearch();			 
			search.PropertySets = new List<string> { "Defs" };
			search.TrimType = ServiceModel.BaseObjectTypes.FieldDef;
			var properties = new PropertyBuilder(fieldDef, search);
			var propertyConverter = new PropertyConverter(fieldDef.Database);
			return propertyConverter.Convert(fieldDef, search, properties, true, null) as ServiceModel.FieldDefinitionRef;
		}

    /// <summary>
    /// A specific TrimType takes precedence over ObjectType. The exclusion filter then drops the
    /// listed types in every case, even an explicitly requested one. Each remaining definition is
    /// copied into a model object, optionally with its data entry form and default search form.
    /// </summary>
    public static ServiceModel.ObjectDef[] GetObjectDefs(this ServiceModel.ObjectDefDetails request, SDK.Database database) {

			SDK.ObjectDefList defs = null;
      if (request.TrimType != ServiceModel.BaseObjectTypes.Unknown) {
        defs = new SDK.ObjectDefList { new SDK.ObjectDef((SDK.BaseObjectTypes)request.TrimType, database) };
      } else {
        switch (request.ObjectType) {
				case ServiceModel.TrimObjectType.All:
					defs = SDK.ObjectDef.SelectAllObjects(database);
					break;
				case ServiceModel.TrimObjectType.Primary:
					defs = SDK.ObjectDef.SelectAllMainObjects(database);
					break;
				case ServiceModel.TrimObjectType.Searchable:
					defs = SDK.ObjectDef.SelectAllSearchableObjects(database);
					break;
				// UserSetting keeps only object types whose Id is in this fixed list.
				case ServiceModel.TrimObjectType.UserSetting:
					defs = new SDK.ObjectDefList(
							SDK.ObjectDef.SelectAllObjects(database).Where(
									odef => new SDK.BaseObjectTypes[] {
										SDK.BaseObjectTypes.Record,
										(SDK.BaseObjectTypes)33,
										SDK.BaseObjectTypes.Location,
										SDK.BaseObjectTypes.CheckinStyle,
										(SDK.BaseObjectTypes)82,
										(SDK.BaseObjectTypes)83,
										(SDK.BaseObjectTypes)10,
										(SDK.BaseObjectTypes)21,
										(SDK.BaseObjectTypes)38,
										(SDK.BaseObjectTypes)29,
										(SDK.BaseObjectTypes)26,
										(SDK.BaseObjectTypes)106,
										(SDK.BaseObjectTypes)69,
										(SDK.BaseObjectTypes)40
									}.Any(id => id == odef.Id)
								).ToArray()
							);
					break;
        }
			}

			return defs
							.Where(odef =>
							 odef.Id != SDK.BaseObjectTypes.VersionProperties &&
							 odef.Id != SDK.BaseObjectTypes.Version &&
							 odef.Id != SDK.BaseObjectTypes.DocExtensionOfficeSetupProperties &&
							 odef.Id != SDK.BaseObjectTypes.UserAccessControl &&
							 odef.Id != SDK.BaseObjectTypes.GroupMember &&
							 odef.Id != SDK.BaseObjectTypes.Application &&
							 odef.Id != SDK.BaseObjectTypes.ExportJob &&
							 odef.Id != SDK.BaseObjectTypes.ImportJob &&
							 odef.Id != SDK.BaseObjectTypes.InputBatch &&
							 odef.Id != SDK.BaseObjectTypes.LayoutDefinition &&
							 odef.Id != SDK.BaseObjectTypes.VersionRecord &&
							 odef.Id != SDK.BaseObjectTypes.WorkpointConversionRun
							).Select(odef => {
								ServiceModel.DataEntryForm[] def = null;
								ServiceModel.MultiFieldSearchForm searchForm = null;
								// Data entry forms are never built for Record or Location, even
								// when requested.
								if (request.IncludeDataEntryForms && (odef.Id != SDK.BaseObjectTypes.Record && odef.Id != SDK.BaseObjectTypes.Location)) {
									using (var source = new ObjectDefDataEntryFormSource(odef, database, request.SimpleForm)) {
										using (var converter = new DataEntryFormConverter(source)) {
											def = new ServiceModel.DataEntryForm[1] { converter.ParseFormXml(null) };
										}
									}
								}
								if(request.IncludeDefaultSearchForms) { 
									searchForm = SearchFormSearchDefinitionCustomProperty.MakeForm(
										database.GetDefaultSearchForm(odef.Id),
										database,
										odef.Id
									);
								}

								var retVal = new ServiceModel.ObjectDef {
									DataEntryFormDefinition = def,
									Id = (ServiceModel.BaseObjectTypes)odef.Id,
									Abbreviation = odef.Abbreviation,
									AvailableOffline = odef.AvailableOffline,
									Caption = odef.Caption,
									CaptionPlural = odef.CaptionPlural,
									HasAudit = odef.HasAudit,
									HasBarcode = odef.HasBarcode,
									HasContextMenu = odef.HasContextMenu,
									HasCopiedSecurity = odef.HasCopiedSecurity,
									HasFavorites = odef.HasFavorites,
									HasHierarchy = odef.HasHierarchy,
									HasLabels = odef.HasLabels,
									HasNotes = odef.HasNotes,
									HasPrimaryACL = odef.HasPrimaryACL,
									HasSecurity = odef.HasSecurity,
									HasUserFields = odef.HasUserFields,
									HasValidDateRange = odef.HasValidDateRange,
									HierarchySearchClauseId = odef.HierarchySearchClauseId,
									Icon = odef.Icon,
									IsChild = odef.IsChild,
									InXMLSchema = odef.InXMLSchema,
									Name = odef.Name,
									NamePropertyId = odef.NamePropertyId,
									NotesPropertyId = odef.NotesPropertyId,
									PrefixPropertyId = odef.PrefixPropertyId,
									PrefixSearchClauseId = odef.PrefixSearchClauseId,
									ToolTipPropertyId = odef.ToolTipPropertyId,
									DefaultSearchFormDefinition = searchForm,
                  PurposeEnum = odef.PurposeEnum
								};
								// Walks each value of the enum type named by PurposeEnum,
								// recording which values take an extra parameter and what object
								// type or enumeration each value refers to.
								if (odef.PurposeEnum != SDK.AllEnumerations.None) {
									List<string> parameters = new List<string>();
									retVal.ExtraPurposeEnums = new ServiceModel.AllEnumByKeyDictionary();
									retVal.ExtraPurposeObjectTypes = new ServiceModel.BaseObjectTypeByKeyDictionary();
									foreach (var item in Enum.GetValues(typeof(SDK.AllEnumerations).Assembly.GetType(typeof(SDK.AllEnumerations).Namespace + "." + odef.PurposeEnum.ToString()))) {
										if (odef.HasExtraPurposeParameter((int)item)) {
											parameters.Add(item.ToString());
										}
										if (odef.ExtraPurposeObjectType((int)item) != SDK.BaseObjectTypes.Unknown) {
											retVal.ExtraPurposeObjectTypes.Add(item.ToString(), (ServiceModel.BaseObjectTypes)odef.ExtraPurposeObjectType((int)item));
										} else if (odef.ExtraPurposeEnum((int)item) != SDK.AllEnumerations.None) {
											retVal.ExtraPurposeEnums.Add(item.ToString(), odef.ExtraPurposeEnum((int)item));
										}
									}
									retVal.HaveExtraPurposeParamater = parameters.ToArray();
								}
								return retVal;
							}).ToArray();
		}
	}
}
