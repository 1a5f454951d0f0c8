/*
 * Supplies form definitions for an object type described by an ObjectDef rather than for an
 * existing object, in full or simple style as chosen at construction. It supports only building
 * new forms: the update methods throw, and it has no source object, access control object or
 * security object. Electronic storage and titling are reported as absent, while the ACL and
 * security flags come from the definition.
 */
using System;
using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.ServiceModel;
using Classification = IXVEVO.GARROLOR.SDK.Classification;

namespace IXVEVO.GARROLOR.Service
{
  /// <summary>
  /// Creates a FormDefinition based on an ObjectDef.  It can be a full definition or a simple one. 
  /// </summary>
  public sealed class ObjectDefDataEntryFormSource : IDataEntryFormSource
  {
    private SDK.ObjectDef _odef;
    private SDK.Database _database;
    private bool _isSimple;

    public ObjectDefDataEntryFormSource(SDK.ObjectDef objectDef, SDK.Database database, bool isSimple)
    {
      if (database == null) throw new ArgumentNullException("database");
      if (objectDef == null) throw new ArgumentNullException("objectDef");
      _odef = objectDef;
      _database = database;
      _isSimple = isSimple;
    }
    #region IDataEntryFormSource Members
    public SDK.FormDefinition GetFormDefinition(Classification classification)
    {
      // For a top-level type, it first builds a blank object through the type's default converter
      // and makes the form from that object. Child types, a null object or any exception fall back
      // to a form built from the database and the type alone.
      try
      {
        if (!_odef.IsChild)
        {
          var tmo = new ServiceModel.TrimMainObject((ServiceModel.BaseObjectTypes)TrimType);
          var trimObjectConverter = DefaultTrimMainObjectConverter.Load((ServiceModel.BaseObjectTypes)TrimType);
          var trimObject = trimObjectConverter.Construct(_database, tmo);
          if (trimObject != null)
            return new SDK.FormDefinition(trimObject, _isSimple ? SDK.EditFormStyle.Simple : SDK.EditFormStyle.Full);
        }
      }
      catch { }
      return new SDK.FormDefinition(_database, TrimType, _isSimple ? SDK.EditFormStyle.Simple : SDK.EditFormStyle.Full);
    }

    public SDK.FormDefinition GetFormDefinitionForUpdate()
    {
      throw new NotSupportedException();
    }

    public void SetFormDefinitionForUpdate(SDK.FormDefinition formDefinition)
    {
      throw new NotSupportedException();
    }

    public SDK.TrimObject SourceObject
    { get { return null; } }

    public SDK.Database Database
    {
      get { return _database; }
    }

    /// <summary>
    /// There is nothing to release here; the database belongs to the caller and is left open.
    /// </summary>
    public void Dispose()
    {
      GC.SuppressFinalize(this);
    }

    public SDK.BaseObjectTypes TrimType
    {
      // The ObjectDef Id is the object type value, which GetFormDefinition casts to the service
      // model enum.
      get { return _odef.Id; }
    }
    
    public bool HasAcl
    {
      get { return _odef.HasPrimaryACL; }
    }

    public bool HasSecurity
    {
      get { return _odef.HasSecurity; }
    }

    public SDK.ITrimAccessControl AccessControl
    {
      get { return null; }
    }

    public SDK.ITrimSecurity Security
    {
      get { return null; }
    }

    public bool SupportsElectronic
    {
      get { return false; }
    }

    public string IdForLogging
    {
      get { return string.Format("Object Definition for: {0}", _odef.Id); }
    }
    #endregion

    public SDK.TitlingMethods? TitlingMethod
    {
        get{return null;}
    }
  }
}
