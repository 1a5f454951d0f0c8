/*
 * Provides the "ChildStartConditions" collection of an activity. Reads go through
 * getChildCollection. NewChild passes the model's predecessor id, predecessor result and mandatory
 * flag unchanged to NewStartCondition. Three property ids are named for validation.
 */
using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.ServiceModel;
using Database = IXVEVO.GARROLOR.SDK.Database;

namespace IXVEVO.GARROLOR.Service
{
	public class Activity_ChildStartConditionsCustomProperty : BaseChildCollectionCustomProperty
	{
        public override string[] PropertyIdsToValidate
        {
            get { return new string[] { ((SDK.PropertyIds)1241).ToString(), ((SDK.PropertyIds)1242).ToString(), ((SDK.PropertyIds)1243).ToString() }; }
        }
		public override SDK.TrimChildObject NewChild(SDK.TrimChildObjectList list, ServiceModel.TrimObject childObject, SDK.TrimMainObject mainObject)
		{
            using (var db = list.Database)
            {
                var cCond = childObject as ServiceModel.ActivityStartCondition;
                // When the list is not an ActivityStartConditions, null is returned and the model
                // is not read.
                if (list is ActivityStartConditions)
                    return ((list as ActivityStartConditions).NewStartCondition(cCond.PredecessorId
                        , cCond.PredecessorResult, cCond.IsMandatory));
                return null;
            }
		}

		public override ServiceModel.BaseObjectTypes ChildType
		{
			get { return ServiceModel.BaseObjectTypes.ActivityStartCondition; }
		}
		
		public override string PropertyName
		{
			get { return "ChildStartConditions"; }
		}

        public override bool IsUsedFor(SDK.TrimObject tmo, string propName)
		{
			return tmo is SDK.Activity;
		}

		public override object GetProperty(SDK.TrimObject tmo, Database database
			, IMainObjectRequest request)
		{
			return this.getChildCollection<ServiceModel.ActivityStartCondition>(tmo, database, request);
		}
	}


}
