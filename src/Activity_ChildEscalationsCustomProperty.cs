/*
 * Provides the "ChildEscalations" collection of an activity. Reads go through getChildCollection.
 * NewChild resolves the model's EscalateTo location in the list's database and adds an escalation
 * with the model's waiting period. Two property ids are named for validation.
 */
using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.ServiceModel;
using Database = IXVEVO.GARROLOR.SDK.Database;

namespace IXVEVO.GARROLOR.Service
{
	public class Activity_ChildEscalationsCustomProperty : BaseChildCollectionCustomProperty
	{
        public override string[] PropertyIdsToValidate
        {
            get { return new string[] { ((SDK.PropertyIds)1252).ToString(), ((SDK.PropertyIds)1251).ToString() }; }
        }
		public override SDK.TrimChildObject NewChild(SDK.TrimChildObjectList list, ServiceModel.TrimObject childObject, SDK.TrimMainObject mainObject)
		{
            using (var db = list.Database)
            {
                var cEscal = childObject as ServiceModel.ActivityEscalation;
                // Null is returned when the child is not an escalation, the list is not an
                // ActivityEscalations, or EscalateTo does not resolve to a Location.
                if (cEscal != null && list is ActivityEscalations)
                {
                    var loc = cEscal.EscalateTo.FindTrimObject(db) as SDK.Location;
                    if (loc != null)
                        return (list as ActivityEscalations).NewEscalation(loc, cEscal.WaitingPeriod);
                }
                return null;
            }
		}

		public override ServiceModel.BaseObjectTypes ChildType
		{
			get { return ServiceModel.BaseObjectTypes.ActivityEscalation; }
		}
		
		public override string PropertyName
		{
			get { return "ChildEscalations"; }
		}

        public override bool IsUsedFor(SDK.TrimObject tmo, string propName)
		{

			return tmo is SDK.Activity;
		}

		public override object GetProperty(SDK.TrimObject tmo, Database database
			, IMainObjectRequest request)
		{
			return this.getChildCollection<ServiceModel.ActivityEscalation>(tmo, database, request);
		}

	}
}
