using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.ServiceModel;
using Database = IXVEVO.GARROLOR.SDK.Database;

namespace IXVEVO.GARROLOR.Service
{
	/// <summary>
	/// Exposes an activity's results; a result with a rollback target is created as a decline
	/// result.
	/// </summary>
	public class Activity_ChildResultsCustomProperty : BaseChildCollectionCustomProperty
	{
        public override string[] PropertyIdsToValidate
        {
            // Both listed property ids are validated on children before they are saved.
            get { return new string[] { ((SDK.PropertyIds)1230).ToString(), ((SDK.PropertyIds)1231).ToString() }; }
        }
		public override SDK.TrimChildObject NewChild(SDK.TrimChildObjectList list, ServiceModel.TrimObject childObject, SDK.TrimMainObject mainObject)
		{
            // The list's database is the request's, so it is not disposed here.
            var cRes = childObject as ServiceModel.ActivityResult;
            if (cRes != null)
            {
                // A rollback id with a value selects a decline result; otherwise a plain result
                // with the same name and description is created.
                if (cRes.RollbackToId != null && cRes.RollbackToId.Value.HasValue)
                    return ((list as ActivityResults).NewDeclineResult(cRes.RollbackToId.Value.Value, cRes.Name, cRes.Description));
                else
                    return ((list as ActivityResults).NewResult(cRes.Name, cRes.Description));
            }
            // A child of the wrong type yields null.
            return null;
		}

		public override ServiceModel.BaseObjectTypes ChildType
		{
            get { return ServiceModel.BaseObjectTypes.ActivityResult; }
		}

		public override string PropertyName
		{
			get { return "ChildResults"; }
		}

        public override bool IsUsedFor(SDK.TrimObject tmo, string propName)
		{
			return tmo is SDK.Activity;
		}

		public override object GetProperty(SDK.TrimObject tmo, Database database
			, IMainObjectRequest request)
		{
			return this.getChildCollection<ServiceModel.ActivityResult>(tmo, database, request);
		}

	}
}
