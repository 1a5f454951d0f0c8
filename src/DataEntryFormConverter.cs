/*
 * Converts between the SDK's stored data entry form definitions and the service-model
 * DataEntryForm DTO, in both directions, for the record or location held by an
 * IDataEntryFormSource. ParseFormXml reads the form definition page by page, and each page goes
 * through AddPageItems, AddPageItem, MakePageItem and parseValue, which fill every item with
 * layout settings and the object's current value. UpdateForm rebuilds the stored layout from a
 * DTO, while UpdateObject writes the DTO's editable values back onto the source object and sends
 * location address properties to a street or postal child address. The address fields and
 * _fieldsAlreadyUsed keep their state between calls on the same instance, and Dispose disposes the
 * source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.ServiceModel;
using IXVEVO.GARROLOR.Service;
using IXVEVO.GARROLOR.Framework.Services;
using ServiceStack.Logging;
using PropertyOrFieldDef = IXVEVO.GARROLOR.SDK.PropertyOrFieldDef;
using Enum = System.Enum;
using PropertyOrFieldFormat = IXVEVO.GARROLOR.ServiceModel.PropertyOrFieldFormat;
using PropertyFormats = IXVEVO.GARROLOR.SDK.PropertyFormats;
using DataEntryPageType = IXVEVO.GARROLOR.SDK.DataEntryPageType;

namespace IXVEVO.GARROLOR.Service
{
	using Record = IXVEVO.GARROLOR.SDK.Record;
	using Location = IXVEVO.GARROLOR.SDK.Location;
	using LocationAddress = IXVEVO.GARROLOR.SDK.LocationAddress;
	using BaseObjectTypes = IXVEVO.GARROLOR.SDK.BaseObjectTypes;
	using PropertyIds = IXVEVO.GARROLOR.SDK.PropertyIds;
	using AddressTypes = IXVEVO.GARROLOR.SDK.AddressTypes;
	using TrimObject = IXVEVO.GARROLOR.SDK.TrimObject;
	using TrimMainObject = IXVEVO.GARROLOR.SDK.TrimMainObject;
	using EnumItem = IXVEVO.GARROLOR.SDK.EnumItem;
	using Classification = IXVEVO.GARROLOR.SDK.Classification;
	using FieldDefinition = IXVEVO.GARROLOR.SDK.FieldDefinition;
	using RecordLocation = IXVEVO.GARROLOR.SDK.RecordLocation;
	using ContactType = IXVEVO.GARROLOR.SDK.ContactType;
	using RecordLocationType = IXVEVO.GARROLOR.SDK.RecordLocationType;
	using GenericPermissions = IXVEVO.GARROLOR.SDK.GenericPermissions;

	public class DataEntryFormConverter : IDisposable
	{
		private ILog Log;
		/// <summary>
		/// Set only when the source reports TrimType Record; the `as` cast leaves it null if
		/// SourceObject is not actually a Record.
		/// </summary>
		private Record _record;
		/// <summary>
		/// Set only for Location sources; UpdateObject writes to this rather than SourceObject when
		/// it is non-null.
		/// </summary>
		private Location _location;
		private IDataEntryFormSource _source;
		/// <summary>
		/// Street address that UpdateObject writes into, fetched or created by getAddress on the
		/// first street-type value and reused for every later one.
		/// </summary>
		private LocationAddress streetAddress;
		private LocationAddress postalAddress;
		/// <summary>
		/// Address that AddPageItem reads address properties from; each AddressType item moves it
		/// to the next address, street first and postal after.
		/// </summary>
		private LocationAddress currentAddress;
		/// <summary>
		/// Service names of user fields already emitted by AddPageItem; it is never cleared, so a
		/// field repeated on any page of the instance throws.
		/// </summary>
		private List<string> _fieldsAlreadyUsed = new List<string>();

		/// <summary>
		/// this is overridden to force in a type ( and subsequently a source)
		/// </summary>
		private DataEntryFormConverter()
		{
			// Only reached through the public constructor, so every instance gets a logger before
			// the source is stored.
			this.Log = LogManager.GetLogger(typeof(DataEntryFormConverter));
		}

		public DataEntryFormConverter(IDataEntryFormSource source)
			: this() // call constructor
		{
			this._source = source;
			// For any other TrimType both _location and _record stay null, and only SourceObject
			// is used.
			if (source.TrimType == BaseObjectTypes.Location)
			{
				this._location = source.SourceObject as Location;
			}
			if (source.TrimType == BaseObjectTypes.Record)
			{
				this._record = source.SourceObject as Record;
			}
		}

		/// <summary>
		/// Rebuilds the stored layout from the DTO and hands the definition back through
		/// SetFormDefinitionForUpdate; it throws ApplicationException when the source returns no
		/// definition to update.
		/// </summary>
		public void UpdateForm(DataEntryForm dataEntryForm)
		{
			FormDefinition fd = _source.GetFormDefinitionForUpdate();
			if (fd == null)
			{
				throw new ApplicationException(string.Format("Form definition not found for {0}", _source.IdForLogging));
			}

			// All pages are deleted first, so the DTO's page list replaces the whole stored layout
			// and any page missing from the DTO is dropped.
			fd.DeleteAllPages();
			foreach (var page in dataEntryForm.Pages)
			{
				PageDefinition pd = null;

				if (page.Type == DataEntryPageType.child)
				{
					pd = fd.AddChildPage((BaseObjectTypes)page.ChildType);
				}
				else if (page.Type == DataEntryPageType.Generic)
				{
					pd = fd.AddGenericPage();
				}
				else
				{
					pd = fd.AddStandardPage(page.Type);
				}

				// A null caption is stored as an empty string.
				pd.Caption = page.Caption == null ? "" : page.Caption;
				pd.HighlightMandatoryItems = page.HighlightMandatory;

				// Only generic pages have their items written; other page types get just a caption
				// and the highlight setting.
				if (page.Type == DataEntryPageType.Generic)
				{
					pd.ItemCaptionsAboveControl = page.CaptionsAbove;
					foreach (var item in page.PageItems)
					{
						PageItemDefinition pi = null;
						if (item is ServiceModel.PageItemProperty)
						{
							ServiceModel.PageItemProperty spi = item as ServiceModel.PageItemProperty;
							// The item name must exactly match a PropertyIds member name,
							// otherwise Enum.Parse throws ArgumentException.
							pi = pd.AddPropertyItem((PropertyIds)Enum.Parse(typeof(PropertyIds), spi.Name));
							pi.Caption = spi.Caption == null ? "" : spi.Caption;
							// Convert.ToUInt32 throws OverflowException for a negative user
							// character limit.
							pi.CharacterLimit = Convert.ToUInt32(spi.UserCharacterLimit);
						}
						else if (item is ServiceModel.PageItemField)
						{
							ServiceModel.PageItemField spi = item as ServiceModel.PageItemField;
							pi = pd.AddFieldDefinitionItem(new FieldDefinition(_source.Database, (TrimURI)spi.Uri));
						}
						else switch (item.Type)
							{
								case "Line":
									pd.AddLineItem();
									break;

								case "Tab":
									pd.AddTabItem();
									break;
							}
						if (item is ServiceModel.PageItemPropertyAndFieldBase)
						{
							ServiceModel.PageItemPropertyAndFieldBase fbase = item as ServiceModel.PageItemPropertyAndFieldBase;
							pi.IsFullWidth = fbase.FullWidth;
							pi.IsMandatory = fbase.Mandatory;
							pi.IsReadOnly = fbase.Readonly;
						}
					}
				}
			}
			// Written back only after every page has been rebuilt, so an exception part way
			// through leaves the stored definition unchanged.
			_source.SetFormDefinitionForUpdate(fd);

		}

	
		/// <summary>
		/// Converts each non-readonly property or field value to the SDK type its Format implies,
		/// then sets it on the object, on a location address, or as a user field value.
		/// </summary>
		public void UpdateObject(DataEntryForm dataEntryForm)
		{
			TrimObject tmo = _source.SourceObject;
			if (_location != null)
			{
				tmo = _location;
			}

			TrimDatabaseManager tdm = new TrimDatabaseManager(_source.Database);
			// Both flags are reset at the start of every page, so address routing only covers
			// items that follow an AddressType item on the same page.
			bool isAddress = false;
			AddressTypes addressType = AddressTypes.Postal;
			foreach (var page in dataEntryForm.Pages)
			{
				addressType = AddressTypes.Postal;
				isAddress = false;
				if (page.PageItems != null)
				{
					foreach (var item in page.PageItems)
					{
						ServiceModel.PageItemPropertyAndFieldBase pipbase = item as ServiceModel.PageItemPropertyAndFieldBase; ;
						if (pipbase != null)
						{
							// Readonly items are skipped before anything else, including a
							// readonly AddressType item, which then selects no address.
							if (pipbase.Readonly)
							{
								continue;
							}
							// The AddressType item is never written itself; it only picks the
							// target address. Its value is compared by string form, so "Street"
							// selects Street and anything else, null included, selects Postal.
							if (pipbase.Name == PropertyIds.AddressType.ToString() && tmo is Location)
							{
								isAddress = true;
								if (string.Format("{0}", pipbase.Value) == AddressTypes.Street.ToString())
								{
									addressType = AddressTypes.Street;
									continue;
								}
								else
								{
									addressType = AddressTypes.Postal;
									continue;
								}
							}

						}
						var pi = item as ServiceModel.PageItemPropertyAndFieldBase;
						if (pi == null) continue; // items could be lines, etc
						if (pi.Name == PropertyIds.RecordNumber.ToString())
						{
							// Record numbers are never written back, even when the item is
							// editable.
							continue;// cannot set record number
						}
						object value = null;
						// Formats without a case here leave value null, and that null is still set
						// on the object.
						switch (pi.Format)
						{
							 case PropertyOrFieldFormat.String0 : 
								case  PropertyOrFieldFormat.String50 : 
								   case PropertyOrFieldFormat.String255:
								case PropertyOrFieldFormat.Text:
								// string.Format turns a null value into an empty string, so
								// clearing a text item writes "" rather than null.
								value = string.Format("{0}", pi.Value);
								break;

							case PropertyOrFieldFormat.Integer:
								// Convert.ToInt32 returns 0 for null and throws FormatException
								// for non-numeric text; the same holds for the long, boolean and
								// decimal cases below.
								value = Convert.ToInt32(pi.Value);
								break;

							case PropertyOrFieldFormat.LongInteger:
								value = Convert.ToInt64(pi.Value);
								break;

							case PropertyOrFieldFormat.Boolean:
								value = Convert.ToBoolean(pi.Value);
								break;

							case PropertyOrFieldFormat.Number:
							case PropertyOrFieldFormat.Currency:
								value = Convert.ToDecimal(pi.Value);
								break;

							case PropertyOrFieldFormat.EnumValue:
								// Loads the items of the property's enum and takes the one whose
								// Name equals the value's text; First throws
								// InvalidOperationException if no name matches.
								value = Extensions.GetEnumItems(new[] { (pi as PageItemProperty).EnumName }, _source.Database, true).First().Value.Where(ei => ei.Name == pi.Value.ToString()).First().Value;
								break;

							case PropertyOrFieldFormat.DateTime:
							case PropertyOrFieldFormat.Date:
							case PropertyOrFieldFormat.Object:
								// A null date or object value is passed on as null; anything else
								// goes through ToSDKFormat.
								if (pi.Value == null)
								{
									value = null;
								}
								else
								{
									// Parse date or else throw an exception, which will give us the message to the user
									try
									{
										tdm.ToSDKFormat(pi.Value, out value);
									}
									catch (ApplicationException)
									{
										// The conversion error is replaced with a message naming
										// the item's caption, so the user can see which entry
										// failed.
										throw new ApplicationException(string.Format(Strings.Error_Setting_Property, pi.Caption));
									}
								}
								break;
						}
						var sp = item as ServiceModel.PageItemProperty;
						if (sp != null)
						{
							PropertyIds id;
							// The name is parsed against the service-model enum and then cast to
							// the SDK enum, so a name must have the same numeric value in both
							// enums.
							id = (PropertyIds)Enum.Parse(typeof(ServiceModel.PropertyIds), pi.Name);
							// getAddress is called on every write but returns the cached address
							// after the first, so all street values land on one address object and
							// all postal values on another.
							if (isAddress)
							{
								if (addressType == AddressTypes.Street)
								{
									streetAddress = getAddress(streetAddress, tmo, addressType);
									streetAddress.SetProperty(id, value);
								}
								else
								{
									postalAddress = getAddress(postalAddress, tmo, addressType);
									postalAddress.SetProperty(id, value);
								}
							}
							else
							{
								tmo.SetProperty(id, value);
							}
						}
						else
						{
							// Every item that is not a property is treated as a user field, so the
							// target object must implement ITrimUserFields.
							ServiceModel.PageItemField pif = item as ServiceModel.PageItemField;
							FieldDefinition field = new FieldDefinition(_source.Database, (TrimURI)pif.Uri);
								ITrimUserFields utmo = tmo as ITrimUserFields;
								utmo.SetFieldValue(field, UserFieldValue.FromDotNetObject(value));
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns fromAddress unchanged when it is already set; otherwise it returns the
		/// location's current address of that type, or a new child address given that type. The
		/// caller stores the result, so the lookup or creation happens only once per type.
		/// </summary>
		private LocationAddress getAddress(LocationAddress fromAddress, TrimObject tmo, AddressTypes addressType)
		{
			if (fromAddress == null)
			{
				fromAddress = (tmo as Location).ChildAddresses.GetCurrentAddress(addressType);
				if (fromAddress == null)
				{
					fromAddress = (tmo as Location).ChildAddresses.New();
					fromAddress.AddressType = addressType;
				}
			}
			return fromAddress;
		}

		/// <summary>
		/// Builds the DTO from the form definition the source picks for the given classification,
		/// which may be null. Version is always "1", and TitlingMethod is copied only when the
		/// source has one.
		/// </summary>
		public ServiceModel.DataEntryForm ParseFormXml(Classification classification = null)
		{
			var formdef = _source.GetFormDefinition(classification);

			var df = new ServiceModel.DataEntryForm();
			df.Version = "1";
			df.SupportsElectronicDocs = _source.SupportsElectronic;
			if (_source.TitlingMethod.HasValue)
			{
				df.TitlingMethod = _source.TitlingMethod.Value;
			}

			var pages = new List<Page>();
			for (uint i = 0; i < formdef.PageCount; i++)
			{
				PageDefinition pd = formdef.GetPage(i);
				var newpage = new Page
				{
					Caption = pd.Caption,
					CaptionsAbove = pd.ItemCaptionsAboveControl,
					HighlightMandatory = pd.HighlightMandatoryItems,
					Mandatory = pd.IsMandatory,
					NotesStyle = (int)pd.NotesStyle
				};
				// A non-zero ChildTypeOfPage marks a child page and is carried as ChildType;
				// otherwise the definition's own page type is used.
				if (pd.ChildTypeOfPage != 0)
				{
					newpage.Type = DataEntryPageType.child;
					newpage.ChildType = (ServiceModel.BaseObjectTypes)pd.ChildTypeOfPage;
				}
				else
				{
					newpage.Type = pd.PageType;
				}
				AddPageItems(newpage, pd);
				pages.Add(newpage);
			}

			df.Pages = pages.ToArray();

			return df;
		}

		/// <summary>
		/// Joins the names of the record's Author locations whose contact type is AllContactType.
		/// For example, authors "A" and "B" give "A; B". It returns null when the source is not a
		/// record or no author matches.
		/// </summary>
		private string getAuthorList()
		{
			List<string> authors = new List<string>();
			Record r = _source.SourceObject as Record;
			if (r != null)
			{
				foreach (RecordLocation item in r.ChildLocations)
				{
					if (item.TypeOfContact == ContactType.AllContactType &&
						item.TypeOfRecordLocation == RecordLocationType.Author)
					{
						authors.Add(item.NameString);
					}
				}
			}
			if (authors.Count > 0)
			{
				return string.Join("; ", authors);
			}
			return null;
		}

		/// <summary>
		/// Reads the current value from propValue and stores it on the page item in the form its
		/// Format calls for; plain page items such as lines are left untouched.
		/// </summary>
		private void parseValue(PageItemDefinition pageItemDefinition, ServiceModel.PageItem pageItem, PropertyOrFieldDef propertyOrFieldDef, PropertyOrFieldValue propValue)
		{

			var pi = pageItem as PageItemPropertyAndFieldBase;
			var picast = pageItem as PageItemPropertyAndFieldBase;
			if (pi != null)
			{
				TrimDatabaseManager tdm = new TrimDatabaseManager(_source.Database);
				// Dates keep their clear flags and are sent both as UTC and as the database's
				// display string.
				if (picast.Format == PropertyOrFieldFormat.Date || picast.Format == PropertyOrFieldFormat.DateTime)
				{
					var d = propValue.GetCurrentValue().AsDate();
					pi.Value = new ServiceModel.TrimDateTime
					{
						IsClear = d.IsClear,
						DateTime = tdm.ToUtc(d),
						IsTimeClear = d.IsTimeClear,
						StringValue = d.getDisplayString(_source.Database)
					};
				}
				else if (picast.Format == PropertyOrFieldFormat.Object)
				{
					// A null object value leaves the item's Value as it was.
					var value = propValue.GetCurrentValue();
					if (value != null)
					{
						TrimMainObject obj = null;
						if (value.IsTrimObject())
						{
							obj = value.AsTrimObject();
						}
						if (obj != null)
						{
							// Without browse permission the item gets an error message and no
							// value, so the user is told why the object is hidden.
							if (obj.HasPermission(GenericPermissions.Browse))
							{
								// Only NameString, Icon and Tooltip are selected for the model
								// object; records also get their Title copied in.
								picast.Value = ModelToSDKconvert.ModelToSDKconvert.ToModel(obj,
									(pageItem as PageItemPropertyAndFieldBase).ObjectType,
									new PropertySelector[] { "NameString", "Icon", "Tooltip" });
								if (obj is Record)
								{
									((ServiceModel.Record)picast.Value).Title = (obj as Record).Title;
								}
							}
							else
							{
								picast.ErrorMessage = TrimApplicationBase.GetMessage(MessageIds.Err_Browse);
							}
						}
						else if (propertyOrFieldDef.PropertyId == PropertyIds.Authors)
						{
							picast.Value = new ServiceModel.Location { NameString = getAuthorList() };
						}
						else
						{
							picast.Value = null;
						}
					}
				}
				else if (picast.Format == PropertyOrFieldFormat.Boolean)
				{
					picast.Value = propValue.GetCurrentValue().AsBool();
				}
				else if (picast.Format == PropertyOrFieldFormat.EnumValue)
				{
               // The stored integer is turned into its enum item name using the property's enum
               // type; with no property definition the value is left unset.
               if (propertyOrFieldDef != null)
               {
                  var pDef = new PropertyDef(propertyOrFieldDef.PropertyId, _source.Database);
                  var enumValue = propValue.GetCurrentValue().AsInt();
                  var enumItem = new EnumItem(pDef.EnumType, enumValue);
                  picast.Value = enumItem.Name;
               }
				}
            else if (picast.Format == PropertyOrFieldFormat.Integer)
            {
               picast.Value = propValue.GetCurrentValue().AsInt();

            }
            else if (picast.Format == PropertyOrFieldFormat.LongInteger)
            {
               picast.Value = propValue.GetCurrentValue().AsLong();

            }
            else if (picast.Format == PropertyOrFieldFormat.Number)
            {
               picast.Value = propValue.GetCurrentValue().AsDecimal();

            }
            else if (picast.Format == PropertyOrFieldFormat.String255)
            {
               picast.Value = propValue.GetCurrentValueAsString();
            }
            else if (picast.Format == PropertyOrFieldFormat.Currency)
            {
               // Only user fields get a currency value, because the symbol comes from the field
               // definition; currency properties are left without a value.
               if (pageItem.Type == ("Field"))
               {
                  var fDef = new FieldDefinition(_source.Database, (TrimURI)((((PageItemField)pageItem)).Uri)); //note: property def does not have currency details
                  picast.Value = (decimal)propValue.GetCurrentValue().AsCurrency();
                  picast.CurrencySymbol = fDef.CurrencySymbol;
               }
            }
				else
				{
					// Remaining formats are read as text; a TrimException is logged at debug level
					// and gives an empty string instead of failing the form.
					try
					{
						picast.Value = propValue.GetCurrentValue().AsString();
					}
					catch (TrimException tx)
					{
						Log.DebugFormat("Error getting value for {0}. {1}", picast.Name, tx.Message);
						picast.Value = "";
					}
					
				}
         
				// Access control and security items also get a CustomValue built from the source,
				// but only when the source has an ACL or security to report.
				switch (picast.Name)
				{
					case "RecordAccessControl":
					case "LocationAccessControl":
						if (_source.HasAcl)
						{
							picast.CustomValue = ModelToSDKconvert.ModelToSDKconvert.AccessControlToModel(_source.AccessControl.AccessControlList);
						}
						break;

					case "RecordSecurity":
						if (_source.HasSecurity)
						{
							picast.CustomValue = ModelToSDKconvert.ModelToSDKconvert.SecurityToModel(_source.Security, _source.Database, null);
						}
						break;
				}
			}
		}

		/// <summary>
		/// Creates the right item subclass, copies the definition's layout settings, and only then
		/// fills the value. Format has to be set before parseValue runs, because parseValue chooses
		/// its conversion by Format.
		/// </summary>
		private PageItem AddPageItem(PageItemDefinition pageItemDefinition)
		{
			PageItem pageItem = MakePageItem(pageItemDefinition);

			pageItem.Type = DataEntryFormDefinitionExtensions.GetItemType(pageItemDefinition);
			var pf = 
          DataEntryFormDefinitionExtensions.ToPropertyOrFieldDef(pageItemDefinition);
			// When the definition resolves to no property or field, Format and ObjectType keep
			// their defaults.
			if (pf != null)
			{
				(pageItem as PageItemPropertyAndFieldBase).Format = (ServiceModel.PropertyOrFieldFormat)(int)pf.PFFormat;
				(pageItem as PageItemPropertyAndFieldBase).ObjectType = (ServiceModel.BaseObjectTypes)pf.ObjectType;
			}

			var itemcast = (pageItem as PageItemPropertyAndFieldBase);
			if (itemcast != null)
			{
				itemcast.Caption = pageItemDefinition.Caption;
				itemcast.Mandatory = pageItemDefinition.IsMandatory;
            itemcast.MandatoryTime = pageItemDefinition.IsTimeMandatory;
				// CharacterLimit holds the definition's default limit, while UserCharacterLimit
				// holds the limit set on this item, which UpdateForm writes back.
				itemcast.CharacterLimit = Convert.ToInt32(pageItemDefinition.DefaultCharacterLimit);
				itemcast.UserCharacterLimit = Convert.ToInt32(pageItemDefinition.CharacterLimit);
				itemcast.FullWidth = pageItemDefinition.IsFullWidth;
				itemcast.MultiLine = pageItemDefinition.IsMultiLine;
				itemcast.EditPurpose = pageItemDefinition.EditPurpose;
				itemcast.EditPurposeExtra = pageItemDefinition.EditPurposeExtra;
				itemcast.WarnWhenBlank = pageItemDefinition.WarnWhenBlank;
				itemcast.Readonly = pageItemDefinition.IsReadOnly;
				// The enabling value is sent as text. A bool true becomes "True", an int enum
				// value becomes its item name, and other value kinds give "" with no enabling item
				// id set.
				if (pageItemDefinition.EnablingPageItem != null)
				{
					UserFieldValue enabler = pageItemDefinition.EnablingPageItemValue.GetCurrentValue();
					if (enabler.IsBool() || enabler.IsString() || enabler.IsInt())
					{
						itemcast.EnablingPageItem = pageItemDefinition.EnablingPageItem.PropertyId;
					}
					object value = "";
					if (enabler.IsBool())
						value = enabler.AsBool();
					if (enabler.IsString())
						value = enabler.AsString();
					if (enabler.IsInt())
					{
						value = enabler.AsInt();
						if (pageItemDefinition.EnablingPageItemValue.Format == PropertyFormats.EnumValue)
						{
							value = new EnumItem(pageItemDefinition.EnablingPageItemValue.EnumType, enabler.AsInt()).Name;
						}
					}
					itemcast.EnablingPageItemValue = value.ToString();
				}
				if (pageItemDefinition.IsMultiLine)
				{
					// Multi-line items get a fixed height of 5.
					itemcast.Height = 5;
				}
				// Fills EnumName and EnumItems from the property's enum type, and throws if that
				// enum's details are not returned from the database.
				if (itemcast.Format == ServiceModel.PropertyOrFieldFormat.EnumValue)
				{
					if (pf != null)
					{
						var pDef = new PropertyDef(pf.PropertyId, _source.Database);
						(pageItem as PageItemProperty).EnumName = (ServiceModel.AllEnumerations)pDef.EnumType;
                  var itemsDict = Extensions.GetEnumItems(new [] { (ServiceModel.AllEnumerations)pDef.EnumType}, _source.Database, true);
						if (!itemsDict.ContainsKey((ServiceModel.AllEnumerations)pDef.EnumType))
						{
							throw new ApplicationException(string.Format("Details not found for enum: {0}", pDef.EnumType.ToString()));
						}
						var allitems = itemsDict[(ServiceModel.AllEnumerations)pDef.EnumType];
						(pageItem as PageItemProperty).EnumItems = Extensions.GetFormEnumItems((ServiceModel.AllEnumerations)pDef.EnumType, _source.Database, allitems);
					}
				   
				}
			}
			if (pageItemDefinition.IsItemAProperty)
			{
				(pageItem as PageItemProperty).Name = pageItemDefinition.PropertyId.ToString();
			}
			else if (pageItemDefinition.IsItemAFieldDefinition)
			{
				FieldDefinition field = pageItemDefinition.Field;
				(pageItem as ServiceModel.PageItemField).Name = field.GetServiceName();
				// Duplicate user fields are found by service name across all pages, and the second
				// one throws with Strings.Error_DuplicateFields.
				if (_fieldsAlreadyUsed.Contains((pageItem as ServiceModel.PageItemField).Name))
				{
					throw new ApplicationException(string.Format(Strings.Error_DuplicateFields, (pageItem as ServiceModel.PageItemField).Name));
				}
				_fieldsAlreadyUsed.Add((pageItem as ServiceModel.PageItemField).Name);
				(pageItem as ServiceModel.PageItemField).Uri = (long)field.Uri;
				// Lookup set uri, name and items are copied only when the field has a lookup set.
				if (field.LookupSet != null)
				{
               Log.Debug("Getting lookupset items.");
               (pageItem as ServiceModel.PageItemField).LookupSetUri = (long)field.LookupSet.Uri;
					(pageItem as ServiceModel.PageItemField).LookupSetName = field.LookupSet.Name;
					(pageItem as ServiceModel.PageItemField).LookupValues = Extensions.ItemsAsArray(field.LookupSet);
				}
			}

			// have to set address as a location is not a record.
			if (pageItemDefinition.PropertyId == PropertyIds.AddressType ||
				pageItemDefinition.PropertyId == PropertyIds.Postal ||
				pageItemDefinition.PropertyId == PropertyIds.City ||
				pageItemDefinition.PropertyId == PropertyIds.Zip ||
				pageItemDefinition.PropertyId == PropertyIds.Country ||
				pageItemDefinition.PropertyId == PropertyIds.Region ||
				pageItemDefinition.PropertyId == PropertyIds.Street
				)
			{
				// Address values are read from currentAddress rather than from EditValue. For
				// sources that are not locations these items get no value at all.
				if (_source.SourceObject is Location)
				{
					object val = null;
					var tmo = _source.SourceObject as Location;
					if (pageItemDefinition.PropertyId == PropertyIds.AddressType)
					{
						// The first AddressType item selects the street address and every later
						// one the postal address, creating a new child address when none is
						// current.
						var atype = currentAddress == null ? AddressTypes.Street : AddressTypes.Postal;
						currentAddress = tmo.ChildAddresses.GetCurrentAddress(atype);
						if (currentAddress == null)
						{
							currentAddress = tmo.ChildAddresses.New();
							currentAddress.AddressType = atype;
						}
					}
					val = currentAddress?.GetProperty(pageItemDefinition.PropertyId);
					// A null address value, or no address selected yet, leaves the page item
					// without a value.
					if (val != null)
					{
						var pFieldOrValue = new PropertyOrFieldValue(pageItemDefinition.PropertyId, _source.Database);
						pFieldOrValue.SetValue(val);
						parseValue(pageItemDefinition, pageItem, pf, pFieldOrValue);
					}
				}
			}
			else if (pageItemDefinition.EditValue != null)
			{
				// Every other item takes its value from the definition's EditValue, when there is
				// one.
				parseValue(pageItemDefinition, pageItem, pf, pageItemDefinition.EditValue);
			}

			return pageItem;
		}

		/// <summary>
		/// Builds a property name from the source type and the suffix, for example Record plus
		/// "AccessControl" gives "RecordAccessControl". The item is added only when PropertyIds has
		/// that member, and its caption comes from the property definition.
		/// </summary>
		private void addSecurityProperty(string name, PageDefinition pageDefinition)
		{
			string fullName = string.Format("{0}{1}", _source.TrimType, name);
			if (Enum.GetNames(typeof(PropertyIds)).Contains(fullName))
			{
				var newProperty = (PropertyIds)
					 Enum.Parse(typeof(PropertyIds), fullName);
				var propDef = new PropertyDef(newProperty, _source.Database);
				pageDefinition.AddPropertyItem(newProperty)
					 .Caption = propDef.Caption;
			}
		}

		/// <summary>
		/// Security pages first get their access control and security items appended. Address pages
		/// get seven address properties appended and are walked twice, so the same items show the
		/// street address and then the postal address. An item error is logged with the page type
		/// and object id, then rethrown.
		/// </summary>
		private void AddPageItems(Page page, PageDefinition pageDefinition)
		{
			List<PageItem> pageItems = new List<PageItem>();
			int loopCount = 1;
			if (page.Type == DataEntryPageType.security)
			{
				addSecurityProperty("AccessControl", pageDefinition);
				addSecurityProperty("Security", pageDefinition);
			}

			if (page.Type == DataEntryPageType.address)
			{
				loopCount = 2;
				pageDefinition.AddPropertyItem(PropertyIds.AddressType);
				pageDefinition.AddPropertyItem(PropertyIds.Street);
				pageDefinition.AddPropertyItem(PropertyIds.Postal);
				pageDefinition.AddPropertyItem(PropertyIds.City);
				pageDefinition.AddPropertyItem(PropertyIds.Region);
				pageDefinition.AddPropertyItem(PropertyIds.Zip);
				pageDefinition.AddPropertyItem(PropertyIds.Country);
			}

			// With N definition items an address page produces 2N+1 items: the street set, a Line
			// separator, then the postal set.
			for (int i = 0; i < loopCount; i++)
			{
				if (i == 1)
				{
					pageItems.Add(new PageItem { Type = ("Line") });
				}
				for (uint j = 0; j < pageDefinition.ItemCount; j++)
				{
					try
					{
						pageItems.Add(AddPageItem(pageDefinition.GetItem(j)));
					}
					catch (Exception e)
					{
						Log.ErrorFormat("Error in data entry form page item of type: {1} (for object: {2}). {0}", e.Message, pageDefinition.PageType, _source.IdForLogging);
						throw;
					}

				}
			}
			page.PageItems = pageItems.ToArray();
		}

		/// <summary>
		/// pageItem is the superclass.
		///  note: only the subclasses can be true servicestack DTOs for diagnostics etc
		/// </summary>
		/// <param name="pageItemDefinition"></param>
		/// <returns></returns>
		static private PageItem MakePageItem(PageItemDefinition pageItemDefinition)
		{
			// The field check runs first, so a definition reporting both kinds becomes a field
			// item.
			if (pageItemDefinition.IsItemAFieldDefinition)
			{
				return new ServiceModel.PageItemField();
			}
			else if (pageItemDefinition.IsItemAProperty)
			{
				return new ServiceModel.PageItemProperty();
			}
		   return new ServiceModel.PageItem();
		}


		/// <summary>
		/// Disposes the owned source and nulls it, so repeated calls do nothing after the first.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (_source != null)
				{
					_source.Dispose();
					_source = null;
				}
			}
		}

		~DataEntryFormConverter()
		{
			// Passes false, so the finalizer never touches the source.
			Dispose(false);
		}


	}
}
