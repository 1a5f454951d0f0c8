/*
 * Wraps one SDK object as the source for data entry forms, builds FormDefinitions from it and
 * exposes its type, access control, security, electronic storage and titling method. When it is
 * given a record type, it creates a new Record of that type to work on and keeps the type, so
 * update forms read and write that type's record properties form. The GetFormDefinition overloads
 * can replace or change the wrapped object, so the properties read afterwards describe the new
 * object. After Dispose, reading Database throws.
 */
using System;
using IXVEVO.GARROLOR.SDK;

namespace IXVEVO.GARROLOR.Service
{
  public class DataEntryFormSource : IDataEntryFormSource
  {
    private bool m_isDisposed;
    private Database _database;
    private TrimObject _tmo;
    private RecordType _recordType;

    /// <summary>
    /// The check-in style sets up a new record from the input document, and that record becomes the
    /// wrapped object; the database is read from the check-in style itself.
    /// </summary>
    public DataEntryFormSource(CheckinStyle tmo, InputDocument inputDocument)
    {
      _tmo = tmo.SetupNewRecord(inputDocument);
      _database = tmo.Database;
    }

    public DataEntryFormSource(TrimObject tmo, InputDocument inputDocument = null)
    {
      if (tmo is RecordType)
      {
        _recordType = tmo as RecordType;
        _tmo = new Record(_recordType);
        if (inputDocument != null) 
          (_tmo as Record).SetDocument(inputDocument, false, false, "");
      }
      else _tmo = tmo;
      // The database comes from the object passed in and stays the object's: Dispose lets go of it
      // without disposing it, and Database must not be read after this source is disposed.
      _database = tmo.Database;
    }

    /// <summary>
    /// With a kept record type, the update form is the type's stored record properties form;
    /// otherwise a new FormDefinition is built from the wrapped object.
    /// </summary>
    public FormDefinition GetFormDefinitionForUpdate()
    {
      if (_recordType != null) return _recordType.RecordPropertiesFormDefinition;
      return new FormDefinition(_tmo);
    }

    /// <summary>
    /// Stores the form on the record type kept by the TrimObject constructor, which is the same
    /// form that GetFormDefinitionForUpdate returns.
    /// </summary>
    public void SetFormDefinitionForUpdate(FormDefinition formDefinition)
    { 
      _recordType.RecordPropertiesFormDefinition = formDefinition;
    }

    /// <summary>
    /// Replaces the wrapped object with a new record from the check-in style, so SourceObject,
    /// TrimType and the other properties then describe that record.
    /// </summary>
    public FormDefinition GetFormDefinition(CheckinStyle checkInStyle, InputDocument inputDocument)
    {
      _tmo = checkInStyle.SetupNewRecord(inputDocument);
      return new FormDefinition(_tmo);
    }

    /// <summary>
    /// The classification is applied only when the wrapped object is a Record and a classification
    /// is given; a null classification leaves the object unchanged.
    /// </summary>
    public FormDefinition GetFormDefinition(Classification classification)
    {
      if (_tmo is Record && classification != null)
        (_tmo as Record).Classification = classification;
      return new FormDefinition(_tmo);
    }

    public TrimObject SourceObject
    { get { return _tmo; } }

    public Database Database 
    { get 
      { 
        if (m_isDisposed) 
          throw new ObjectDisposedException("DataEntryFormConverter._database");
        return _database; } }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
      // Only the managed path lets go of the database, which is the object's and is not disposed
      // here. A finalizer must not touch other managed objects, which may already be finalized.
      if (disposing)
      {
        m_isDisposed = true;
        if (_database != null)
        {
          _database = null;
        }
      }
    }

    ~DataEntryFormSource()
    {
      Dispose(false);
    }

    public BaseObjectTypes TrimType { get { return _tmo.TrimType; } }
    public bool HasAcl { get { return _tmo is ITrimAccessControl; } }
    public ITrimAccessControl AccessControl { get { return _tmo as ITrimAccessControl; } }
    public ITrimSecurity Security { get { return _tmo as ITrimSecurity; } }

    /// <summary>
    /// True when the store type is anything other than None. A kept record type is checked first,
    /// then the wrapped Record's own type; any other object gives false.
    /// </summary>
    public bool SupportsElectronic
    {
      get
      {
        if (_recordType != null)
        {
          if (_recordType.StoreType != UseStoreType.None) return true;
          return false;
        }
        if (_tmo is Record)
        {
          if ((_tmo as Record).RecordType.StoreType != UseStoreType.None) return true;
          return false;
        }
        return false;
      }
    }

    public string IdForLogging
    {
      get
      {
        return String.Format("Object of type: {0} and Uri: {1}", _tmo.TrimType, _tmo.Uri);
      }
    }
    public bool HasSecurity { get { return _tmo is ITrimSecurity; } }

    /// <summary>
    /// Null when the source was built from neither a record type nor a Record, which tells callers
    /// that no titling method applies.
    /// </summary>
    public TitlingMethods? TitlingMethod
    {
      get
        {
            if (_recordType != null) return _recordType.TitlingMethod;
            if (_tmo is Record) return (_tmo as Record).RecordType.TitlingMethod;
            return null;
        }
    }
  }
}
