/*
 * Gives four SDK object kinds, Record, RecordRendition, RecordRevision and ConsignmentApprover,
 * one document interface for DocumentBuilder's previews and caching. Each member tests the wrapped
 * object's runtime type and forwards to the matching SDK member, with fallbacks for kinds that
 * lack that member. The modified date and the Id string are computed on first use and then kept
 * for the life of the instance, so a later Refresh does not change them.
 */
using System;
using System.IO;
using System.Web;
using IXVEVO.GARROLOR.SDK;
using ServiceStack;

namespace IXVEVO.GARROLOR.Service
{
  public class ElectronicDocument
  {
    private TrimObject _trimObject;
    private string _id;
    private DateTime _dateModified = DateTime.MinValue;

    /// <summary>
    /// Every other object type is rejected here, so the other members only ever see one of these
    /// four kinds.
    /// </summary>
    public ElectronicDocument(TrimObject trimObject) 
    {
      if (trimObject is Record || trimObject is RecordRendition || trimObject is RecordRevision
        || trimObject is ConsignmentApprover)
        _trimObject = trimObject;
      else
        throw new NotSupportedException("Only Record, ConsignmentApprover, Rendition and Revision are supported.");
    }

    public bool IsValidFor(int purpose)
    {
        return _trimObject.IsValidFor(purpose);
    }

    public Location CurrentUser
    {
        get
        {
            return _trimObject.Database.CurrentUser;
        }
    }

    /// <summary>
    /// Uses the client cache path when the document is there; otherwise only a Record has a
    /// fallback, its WGS cache path, and other kinds give null.
    /// </summary>
    public string GetCachePath()
    { 
      if (IsDocumentInClientCache) 
        return (_trimObject as ITrimDocument).DocumentPathInClientCache;

      if (_trimObject is Record)
        return (_trimObject as Record).DocumentPathInWGSCache;

      return null;
    }

    public bool IsDocumentInClientCache
    { 
      get
      {
        return _trimObject is ITrimDocument && (_trimObject as ITrimDocument).IsDocumentInClientCache;
      }
    }

    public long Uri
    {
      get{return (long)_trimObject.Uri;}
    }

    /// <summary>
    /// Compares the file's write time with DateModified exactly. An unset date (MinValue) or any
    /// file error gives false, which isCacheValid treats as a miss.
    /// </summary>
    public bool IsLastWriteTimeSame(string cachedFile)
    {
      if (DateModified != DateTime.MinValue)
      {
        try
        {
          return new FileInfo(cachedFile).LastWriteTime == DateModified;
        }catch{}
      }
      return false;
    }

    /// <summary>
    /// Reads the SDK date once and keeps it in _dateModified. MinValue also means "not read yet",
    /// so an SDK date that is itself MinValue is read again on every call.
    /// </summary>
    private TrimDateTime getDatetime()
    {
        if (_dateModified == DateTime.MinValue)
        {
            if (_trimObject is Record)
                _dateModified = (DateTime)(_trimObject as Record).DateModified;

            if (_trimObject is RecordRendition)
                _dateModified = (DateTime)(_trimObject as RecordRendition).DateModified;

            if (_trimObject is RecordRevision)
                _dateModified = (DateTime)(_trimObject as RecordRevision).DateModified;

            if (_trimObject is ConsignmentApprover)
                _dateModified = (DateTime)(_trimObject as ConsignmentApprover).DateModified;
        }
        return (TrimDateTime)_dateModified;
    }

    public DateTime DateModified
    {
      get
      {
          return getDatetime().ToDateTime();
      }
    }

    /// <summary>
    /// The same kept value as DateModified, converted to UTC by TrimDateTime.
    /// </summary>
    public DateTime DateModifiedUTC
    {
      get
      {
          return getDatetime().ToDateTimeUTC();
      }
    }

    public string Title
    { 
      get
      {
        if (_trimObject is Record)
        {
          return (_trimObject as Record).Title;
        }
        // Non-record kinds use the SDK's NameString as their title.
        return _trimObject.NameString;
      }
    }

    public string GetMimeType()
    {
      if (_trimObject is Record)
      { 
        return (_trimObject as Record).GetMimeType();
      }
      // Non-record kinds get a MIME type looked up from the extension of SuggestedFileName.
      return MimeMapping.GetMimeMapping(SuggestedFileName);
    }

    public string Extension
    { 
      get
      {
        if (_trimObject is Record)
        {
          return (_trimObject as Record).Extension;
        }
        if (_trimObject is RecordRendition)
        {
          return (_trimObject as RecordRendition).Extension;
        }
        if (_trimObject is RecordRevision)
        {
          return (_trimObject as RecordRevision).Extension;
        }
        if (_trimObject is ConsignmentApprover)
        {
            return (_trimObject as ConsignmentApprover).Extension;
        }
        return "xxx";
      }
    }

    public string SuggestedFileName
    { 
      get
      {
        if (_trimObject is Record)
        {
          return (_trimObject as Record).SuggestedFileName;
        }
        // Non-record kinds get a name built from Uri and extension; for example, Uri 15 with
        // extension pdf gives "15.pdf".
        return string.Format("{0}.{1}", _trimObject.Uri, Extension);
      }
    }

    public long DocumentSize
    { 
      get
      {
        if (_trimObject is Record)
        {
          return (_trimObject as Record).DocumentSize;
        }
        if (_trimObject is ConsignmentApprover)
        {
          return (_trimObject as ConsignmentApprover).DocumentSize;
        }
        // Renditions and revisions expose no size directly, so it is read from the FileSize of a
        // new extract document.
        if (_trimObject is RecordRendition)
        {
          return (_trimObject as RecordRendition).GetExtractDocument().FileSize;
        }
        if (_trimObject is RecordRevision)
        {
          return (_trimObject as RecordRevision).GetExtractDocument().FileSize;
        }
        return 0;
      }
    }

    /// <summary>
    /// Type name and Uri joined by a hyphen, for example Record-42. DocumentBuilder uses this Id to
    /// name the document's live HTML cache folder.
    /// </summary>
    public string Id
    {
      get
      {
        if (_id == null) _id = string.Format("{0}-{1}",_trimObject.TrimType, _trimObject.Uri);
        return _id;
      }
    }

    public Database Database
    {
      get { return _trimObject.Database; }
    }

    /// <summary>
    /// Only a Record records a view; for the other kinds this call does nothing.
    /// </summary>
    public void NotifyViewed()
    {
      if (_trimObject is Record)
        (_trimObject as Record).NotifyViewed();
    }

    public void Refresh()
    {
      if (_trimObject is Record)
        (_trimObject as Record).Refresh();
    }

    public ExtractDocument GetExtractDocument()
    {
      if (_trimObject is Record)
        return (_trimObject as Record).GetExtractDocument();
      if (_trimObject is RecordRendition)
        return (_trimObject as RecordRendition).GetExtractDocument();
      if (_trimObject is RecordRevision)
        return (_trimObject as RecordRevision).GetExtractDocument();
      if (_trimObject is ConsignmentApprover)
        return (_trimObject as ConsignmentApprover).GetExtractDocument();
      throw new NotSupportedException("GetExtractDocument not supported.");
    }
    
  }
}
