/*
 * Turns a request's property names and named property sets into the ordered list of names to
 * fetch, and can turn that list into SDK property or field definitions. Nothing is computed until
 * the builder is first enumerated. GetEnumerator then runs Build once, which copies the requested
 * names and expands each set through AddPropertiesFromSet, and every later pass yields the cached
 * list trimmed. Sets come from the configured custom property sets first, then from built-in
 * names. The built-in names use the object when one was given, or the database and request type
 * otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.ServiceModel;
using IXVEVO.GARROLOR.Framework.Core;
using PropertyOrFieldDef = IXVEVO.GARROLOR.SDK.PropertyOrFieldDef;
using PropertyOrFieldDefList = IXVEVO.GARROLOR.SDK.PropertyOrFieldDefList;
using Enum = System.Enum;

namespace IXVEVO.GARROLOR.Service
{
  /// <summary>
  /// Simple list class that wraps IEnumerable so we can perform custom handling for certain methods
  /// </summary>
  public class PropertyBuilder : IEnumerable<string>
  {
    /// <summary>
    /// _database is set by both constructors (from the object's database when an object is
    /// given); _tmo only by the object one, and later code picks by whether it exists.
    /// </summary>
    private IXVEVO.GARROLOR.SDK.TrimObject _tmo = null;
    private IXVEVO.GARROLOR.SDK.Database _database = null;
    /// <summary>
    /// Supplies the names, sets and object type; Build reads Properties without a null check, so it
    /// must be non-null by the first enumeration.
    /// </summary>
    private IBaseMainObjectRequest _request = null;
    /// <summary>
    /// Stays null until the first enumeration; its being null is what makes GetEnumerator call
    /// Build.
    /// </summary>
    private List<string> _properties;
    private Dictionary<string, CustomPropertySet> _customPropertySets;

    /// <summary>
    /// Consulted only when a FromSearch set is expanded; each string it returns is a saved search
    /// XML.
    /// </summary>
    private Func<string[]> _searchXmlFinder;

    /// <summary>
    /// Only the names asked for directly are recorded here, not those from sets, and only once
    /// Build has run.
    /// </summary>
    protected List<string> PropertiesInList = new List<string>();

    /// <summary>
    /// Static, so shared by every instance and every request, and locked while used; it maps a
    /// database id and search clause name to a field uri and is never cleared. Only fields that
    /// were found are stored, so names that miss are looked up again each time.
    /// </summary>
    static Dictionary<string, long> _fieldCache = new Dictionary<string, long>();


    public PropertyBuilder(IBaseMainObjectRequest request, IXVEVO.GARROLOR.SDK.Database database)
    {
      _database = database;
      _request = request;
      _customPropertySets = ConfigManager.GetConfig().CustomPropertySets;
    }

    public PropertyBuilder(IXVEVO.GARROLOR.SDK.TrimObject tmo, IBaseMainObjectRequest request)
    {
      if (tmo is IXVEVO.GARROLOR.SDK.Database)
      {
        _database = tmo as IXVEVO.GARROLOR.SDK.Database;
      }

      if (tmo == null) { throw new ApplicationException("TrimMainObject should not be null in PropertyBuilder."); }
      // Any other object's own database serves for field lookups.
      if (_database == null) { _database = tmo.Database; }
      _tmo = tmo;
      _request = request;
      _customPropertySets = ConfigManager.GetConfig().CustomPropertySets;
    }

    /// <summary>
    /// Each name, trimmed by enumeration, becomes a definition. An enum name of PropertyIds becomes
    /// a property; anything else is tried as a field search clause name and is silently dropped
    /// when no field matches.
    /// </summary>
    internal PropertyOrFieldDefList AsPropertyOrFieldDefList()
    {
      var returnList = new PropertyOrFieldDefList();

      foreach (var pstr in this)
      {
        IXVEVO.GARROLOR.SDK.PropertyIds propId;
        // Enum.TryParse is case sensitive here and also accepts numeric strings, so "5" parses to
        // the value 5 even if no member has it.
        if (Enum.TryParse(pstr, out propId))
        {
          returnList.Add(new PropertyOrFieldDef(propId, _database));
        }
        else
        {
          IXVEVO.GARROLOR.SDK.FieldDefinition field;
          // Keys combine database id and name, e.g. an id of 12 and name "Colour" give
          // "12-Colour", so the same name in two databases is cached apart.
          string key = _database.Id + "-" + pstr;
          // The whole miss-or-hit branch runs under the lock, SDK lookups included, so concurrent
          // builders resolving fields wait on each other.
          lock (_fieldCache) if (!_fieldCache.ContainsKey(key))
          {
            field = IXVEVO.GARROLOR.SDK.FieldDefinition.FindFieldBySearchClauseName(_database, (IXVEVO.GARROLOR.SDK.BaseObjectTypes)_request.TrimType, pstr);
            if (field != null)
            {
              _fieldCache[key] = (long)field.Uri;
            }
          }
          else
          {
            field = _database.FindTrimObjectByUri(IXVEVO.GARROLOR.SDK.BaseObjectTypes.FieldDefinition, _fieldCache[key]) as IXVEVO.GARROLOR.SDK.FieldDefinition;
          }

          if (field != null)
          {
            returnList.Add(new PropertyOrFieldDef(field));
          }
          
        }
      }

      return returnList;
    }

    /// <summary>
    /// Only answers correctly after the builder has been enumerated, since PropertiesInList is
    /// filled by Build; before that it returns false for every name.
    /// </summary>
    public bool ContainsProperty(string propName)
    {
      return PropertiesInList.Contains(propName);
    }

    /// <summary>
    /// Builds the list of properties to request from the ServiceAPI Toolkit.
    /// This method is not triggered on construction. The list is built lazily on 
    /// first request, via the service API. This saves processing when it is
    /// determined that this object will not be used to request any ServiceAPI Toolkit
    /// objects.
    /// </summary>
    /// <returns></returns>
    private List<string> Build()
    {
      _properties = new List<string>();

      //-- add all properties requested by name.
      foreach (var pName in _request.Properties)
      {
        // Named properties come first, in request order, and are not deduplicated; e.g. Properties
        // ["Title","Title"] yields Title twice.
        PropertiesInList.Add(pName);
        _properties.Add(pName);
      }

      if (_request.PropertySets != null)
      {
        foreach (var pSet in _request.PropertySets)
        {
          string className = "";
          if (_tmo != null)
          {
            className = _tmo.TrimType.ToString();
          }
          else
          {
            className = _request.TrimType.ToString();
          }
          AddPropertiesFromSet(pSet, className, _properties);
        }
      }
      return _properties;
    }

    private string[] getSavedSearchProperties()
    {
      var returnProps = new List<string>();
      // With no finder the result is empty, which makes FromSearch fall back to the data grid
      // visible columns.
      if (_searchXmlFinder != null)
      {
        var database = _database ?? _tmo.Database;

        foreach (var searchXml in _searchXmlFinder())
        {
          foreach (var prop in SavedSearchXmlCustomProperty.getSearchResultsProperties(database, searchXml))
          {
            // Names are merged across all searches in first-seen order, so a column shown by two
            // searches appears once.
            if (!returnProps.Contains(prop)) { returnProps.Add(prop); }
          }
        }
      }

      return returnProps.ToArray();
    }

    public void AddPropertiesFromSet(string propertySet, string className, List<string> properties)
    {
      // The lookup key is class name plus set name run together, e.g. "Record" and "Detailed" give
      // "RecordDetailed"; a configured set with that key takes the place of the built-in set of
      // the same name.
      if (_customPropertySets.ContainsKey(className + propertySet))
      {
        var customPropSet = _customPropertySets[className + propertySet];
        
        //-- if alias property has objectpropertysets, get the property sets objectproperties
        if (!string.IsNullOrWhiteSpace(customPropSet.ObjectPropertySets))
        {
          // Nested set names are split on commas, with or without a following space, and expanded
          // first with the same class name. The nesting must not loop back to a set already being
          // expanded, since nothing records visited sets to stop the recursion.
          foreach (var objectPropertySet in customPropSet.ObjectPropertySets.Split(new string[] { ", ", "," }, StringSplitOptions.RemoveEmptyEntries))
          {
            AddPropertiesFromSet(objectPropertySet, className, properties);
          }
        }
        if (!string.IsNullOrEmpty(customPropSet.ObjectProperties))
        {
          var propArray = customPropSet.ObjectProperties.Split(new string[] { ", ", "," }, StringSplitOptions.RemoveEmptyEntries);
          foreach (var prop in propArray)
          {
            // Plain names are added only if not already present, but the compare is on untrimmed
            // text: e.g. "A,  B" splits to "A" and " B", which is trimmed only later on
            // enumeration.
            if (!properties.Contains(prop)) { properties.Add(prop); }
          }
        }
      }
      else if (_tmo != null)
      {
        switch (propertySet)
        {
          #region ForDataEntry
          // Built-in sets below use the object's own form and column layout; set names not handled
          // in this switch add nothing.
          case "ForDataEntry":
            {
              properties.Add("dataentryformdefinition");
              if (_tmo is IXVEVO.GARROLOR.SDK.Record)
              {
                var formDef = new IXVEVO.GARROLOR.SDK.FormDefinition(_tmo);
                // Every page is checked, so a form with two ACL pages adds the three access names
                // twice, since Add here does no duplicate check.
                for (uint i = 0; i < formDef.PageCount; i++)
                {
                  //-- if acl page found, add acl
                  if (formDef.GetPage(i).PageType == IXVEVO.GARROLOR.SDK.DataEntryPageType.ACL)
                  {
                    properties.Add("AccessControlList");
                    properties.Add("SecurityProfile");
                    properties.Add(IXVEVO.GARROLOR.SDK.PropertyIds.NumberOfUsersAccessPermitted.ToString());
                  }
                  //-- if notes page found, add notes
                  if (formDef.GetPage(i).PageType == IXVEVO.GARROLOR.SDK.DataEntryPageType.Notes)
                  {
                    properties.Add("Notes");
                  }
                }
                //-- always add some standard properties
                properties.Add("" + (IXVEVO.GARROLOR.ServiceModel.PropertyIds)(TrimMainObjectProperties.DisplayStrings)); //We always need these
                properties.Add("" + (IXVEVO.GARROLOR.ServiceModel.PropertyIds)(TrimMainObjectProperties.Title));
                properties.Add("" + (IXVEVO.GARROLOR.ServiceModel.PropertyIds)(RecordTypedTitle.RecordType));
                properties.Add("" + (IXVEVO.GARROLOR.ServiceModel.PropertyIds)(TrimMainObjectProperties.DateModified));
              }
              else if (_tmo is ITrimAccessControl)
              {
                properties.Add("AccessControlList");
              }
              break;
            }
          #endregion
          #region FromSearch
          case "FromSearch":
            {
              // Saved search columns win when any exist; only an empty result falls back to the
              // object's data grid visible columns.
              var fromSearch = getSavedSearchProperties();
              if (fromSearch.Length > 0)
              {
                properties.AddRange(fromSearch);
              }
              else
              {
                var dataGridVisible = PropertyOrFieldDef.GetDataGridVisiblePropertiesOrFields(_tmo);
                foreach (PropertyOrFieldDef pfdef in dataGridVisible)
                {
                  addPropertyToList(pfdef, className, properties);
                }
              }
              break;
            }
          #endregion
          #region DataGridVisible
          case "DataGridVisible":
            {
              var dataGridVisible = PropertyOrFieldDef.GetDataGridVisiblePropertiesOrFields(_tmo);
              foreach (PropertyOrFieldDef pfdef in dataGridVisible)
              {
                addPropertyToList(pfdef, className, properties);
              }
              break;
            }
          #endregion
          #region Detailed
          case "Detailed":
            {
              var detailed = PropertyOrFieldDef.GetDetailedPropertiesOrFields(_tmo);
              foreach (PropertyOrFieldDef pfdef in detailed)
              {
                addPropertyToList(pfdef, className, properties);
              }
              break;
            }
          #endregion
          #region Details
          // Details merges the detailed and data grid lists and adds NameString, so names common
          // to both lists appear twice.
          case "Details":
            {
              var details = PropertyOrFieldDef.GetDetailedPropertiesOrFields(_tmo);
              foreach (PropertyOrFieldDef pfdef in details)
              {
                addPropertyToList(pfdef, className, properties);
              }
              var datagrid = PropertyOrFieldDef.GetDataGridVisiblePropertiesOrFields(_tmo);
              foreach (PropertyOrFieldDef pfdef in datagrid)
              {
                addPropertyToList(pfdef, className, properties);
              }
              properties.Add("NameString");

              break;
            }
          #endregion
          #region All
          case "All":
            {
              var all = PropertyOrFieldDef.GetAllPropertiesOrFields(_tmo);
              foreach (PropertyOrFieldDef pfdef in all)
              {
                addPropertyToList(pfdef, className, properties);
              }
              break;
            }
            
            #endregion
        }

      }
      else
      {
        // Without an object only FromSearch, DataGridVisible and All are known. ForDataEntry,
        // Detailed and Details expand to nothing here, and the column lists come from the database
        // for the request's TrimType.
        switch (propertySet)
        {
          case "FromSearch":
            var fromSearch = getSavedSearchProperties();
            if(fromSearch.Length > 0)
            {
              properties.AddRange(fromSearch);
            }
            else
            {
              var datagridFS = PropertyOrFieldDef.GetDataGridVisiblePropertiesOrFields(_database, (IXVEVO.GARROLOR.SDK.BaseObjectTypes)_request.TrimType);
              foreach (PropertyOrFieldDef pfdef in datagridFS)
              {
                addPropertyToList(pfdef, className, properties);
              }
            }
            break;
          case "DataGridVisible":
            var datagrid = PropertyOrFieldDef.GetDataGridVisiblePropertiesOrFields(_database, (IXVEVO.GARROLOR.SDK.BaseObjectTypes)_request.TrimType);
            foreach (PropertyOrFieldDef pfdef in datagrid)
            {
              addPropertyToList(pfdef, className, properties);
            }
            break;

          case "All":
            var all = PropertyOrFieldDef.GetAllPropertiesOrFields(_database, (IXVEVO.GARROLOR.SDK.BaseObjectTypes)_request.TrimType);
            foreach (PropertyOrFieldDef pfdef in all)
            {
              addPropertyToList(pfdef, className, properties);
            }
            break;
        }
      }
    }

    private void addPropertyToList(PropertyOrFieldDef pfdef, string className, List<string> properties)
    {
      string pName;
      // Properties are listed by their PropertyIds name. Fields are listed by the configured
      // FieldPrefix plus the field's service name, and a definition with no field adds nothing.
      if (pfdef.IsAProperty)
      {
        pName = pfdef.PropertyId.ToString();

        properties.Add(pName);
      }
      else
      {
        IXVEVO.GARROLOR.SDK.FieldDefinition fd = pfdef.Field;
        if (fd != null)
        {
          properties.Add(ConfigManager.GetConfig().FieldPrefix + fd.GetServiceName());
        }
      }
    }

    #region IEnumerable Members
    public IEnumerator<string> GetEnumerator()
    {
      if (_properties == null)
      {
        Build();
      }
      foreach (var p in _properties)
      {
        // Each name is trimmed on the way out, which removes spaces left by the comma splits in
        // configured sets.
        yield return p.Trim();
      }
      yield break;
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }





    #endregion

    #region Saved Search Members

    /// <summary>
    /// Must be set before the first enumeration, since Build caches its result and FromSearch reads
    /// the finder only then.
    /// </summary>
    public void SetSearchXmlFinder(Func<string[]> finder)
    {
      _searchXmlFinder = finder;
    }
    #endregion
  }
}
