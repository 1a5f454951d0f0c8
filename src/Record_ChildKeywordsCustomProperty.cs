/*
 * Exposes a record's keywords as a child collection that can be read but not added to. Reads use
 * getChildCollection with the RecordKeyword model, while any add through the collection throws
 * NotSupportedException, which points to the AttachKeyword action.
 */
using System;
using IXVEVO.GARROLOR.SDK;

namespace IXVEVO.GARROLOR.Service
{
  public class Record_ChildKeywordsCustomProperty : BaseChildCollectionCustomProperty
  {

    public override TrimChildObject NewChild(TrimChildObjectList list, ServiceModel.TrimObject childObject, TrimMainObject mainObject)
    {
      throw new NotSupportedException("Adding keywords via the child collection not supported, use the AttachKeyword Service Action instead.");
    }

    /// <summary>
    /// ChildType is Keyword, although reads map the entries as RecordKeyword.
    /// </summary>
    public override ServiceModel.BaseObjectTypes ChildType
    {
      get { return ServiceModel.BaseObjectTypes.Keyword; }
    }

    public override string PropertyName
    {
      get { return "ChildKeywords"; }
    }

    public override bool IsUsedFor(TrimObject tmo, string propName)
    {
      return (tmo is Record);
    }

    public override object GetProperty(TrimObject tmo, Database database, ServiceModel.IMainObjectRequest request)
    {
      return getChildCollection<ServiceModel.RecordKeyword>(tmo, database, request);
    }

  }
}
