/*
 * Declares the pieces that expose an object's child lists to the service. The two custom property
 * classes each serve one SDK parent type, ScheduledTask or Activity. For each, IsUsedFor selects
 * it by the object's runtime type alone, and GetProperty hands back the child list through the
 * shared getChildCollection helper, typed with the service model child that ChildType also names.
 * The composer classes only bind a service model child type to the collection name it lives under.
 * Several types share "ChildDocuments", so the generic argument, not the name, tells them apart.
 */
using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.ServiceModel;
using IXVEVO.GARROLOR.Framework.Core;

namespace IXVEVO.GARROLOR.Service
{
  public class ScheduledTask_ChildHistorysCustomProperty : BaseChildCollectionCustomProperty
  {
    /// <summary>
    /// The list must really be a ScheduledTaskHistorys: the `as` cast yields null for any other
    /// list, and calling New on that null then throws a NullReferenceException.
    /// </summary>
    public override IXVEVO.GARROLOR.SDK.TrimChildObject NewChild(IXVEVO.GARROLOR.SDK.TrimChildObjectList list, IXVEVO.GARROLOR.ServiceModel.TrimObject childObject, IXVEVO.GARROLOR.SDK.TrimMainObject mainObject) {
      return (list as ScheduledTaskHistorys).New();
    }
    public override IXVEVO.GARROLOR.ServiceModel.BaseObjectTypes ChildType
    {
      get { return IXVEVO.GARROLOR.ServiceModel.BaseObjectTypes.ScheduledTaskHistory; }
    }
    public override string PropertyName {
      get {
        return "ChildHistorys";
      }
    }
    /// <summary>
    /// The answer depends only on the object's type; propName is not consulted, so PropertyName is
    /// what ties this class to "ChildHistorys".
    /// </summary>
    public override bool IsUsedFor(IXVEVO.GARROLOR.SDK.TrimObject tmo, string propName) { return tmo is IXVEVO.GARROLOR.SDK.ScheduledTask; }

    public override object GetProperty(IXVEVO.GARROLOR.SDK.TrimObject tmo, IXVEVO.GARROLOR.SDK.Database database, IMainObjectRequest request) {
      return getChildCollection<IXVEVO.GARROLOR.ServiceModel.ScheduledTaskHistory>(tmo, database, request);
    }
    
  }


	public class ActivityAuthorizationComposer : ChildObjectComposer<IXVEVO.GARROLOR.ServiceModel.ActivityAuthorization>
  {
    public override string CollectionName {
      get { return "ChildAuthorizations"; }
    }
  }
	public class ActivityDocumentComposer : ChildObjectComposer<IXVEVO.GARROLOR.ServiceModel.ActivityDocument>
  {
    public override string CollectionName {
      get { return "ChildDocuments"; }
    }
  }

	public class ActivityEmailRecipientComposer : ChildObjectComposer<IXVEVO.GARROLOR.ServiceModel.ActivityEmailRecipient>
  {
    public override string CollectionName {
      get { return "ChildEmailRecipients"; }
    }
  }

  public class Activity_ChildEmailRecipientsCustomProperty : BaseChildCollectionCustomProperty
  {
    public override IXVEVO.GARROLOR.ServiceModel.BaseObjectTypes ChildType
    {
      get { return IXVEVO.GARROLOR.ServiceModel.BaseObjectTypes.ActivityEmailRecipient; }
    }
    public override string PropertyName
    {
      get { return "ChildEmailRecipients"; }
    }
    public override bool IsUsedFor(IXVEVO.GARROLOR.SDK.TrimObject tmo, string propName) { return tmo is IXVEVO.GARROLOR.SDK.Activity; }

    public override object GetProperty(IXVEVO.GARROLOR.SDK.TrimObject tmo, IXVEVO.GARROLOR.SDK.Database database, IMainObjectRequest request)  {
        // The type argument matches ChildType above; the two must be changed together to keep the
        // collection and its declared kind in step.
        return getChildCollection<IXVEVO.GARROLOR.ServiceModel.ActivityEmailRecipient>(tmo, database, request);
    }
  }

	public class ActivityEscalationComposer : ChildObjectComposer<IXVEVO.GARROLOR.ServiceModel.ActivityEscalation>
  {
    public override string CollectionName {
      get { return "ChildEscalations"; }
    }
  }
	public class ActivityResultComposer : ChildObjectComposer<IXVEVO.GARROLOR.ServiceModel.ActivityResult>
  {
    public override string CollectionName {
      get { return "ChildResults"; }
    }
  }
	public class ActivityStartConditionComposer : ChildObjectComposer<IXVEVO.GARROLOR.ServiceModel.ActivityStartCondition>
  {
    public override string CollectionName {
      get { return "ChildStartConditions"; }
    }
  }

	/// <summary>
	/// Workflow and workflow template documents reuse the "ChildDocuments" name that activity
	/// documents also use; each composer is still distinct by its generic type.
	/// </summary>
	public class WorkflowDocumentComposer : ChildObjectComposer<IXVEVO.GARROLOR.ServiceModel.WorkflowDocument>
  {
    public override string CollectionName {
      get { return "ChildDocuments"; }
    }
  }
	public class WorkflowTemplateDocumentComposer : ChildObjectComposer<IXVEVO.GARROLOR.ServiceModel.WorkflowTemplateDocument>
  {
    public override string CollectionName {
      get { return "ChildDocuments"; }
    }
  }
}
