/*
 * Provides the "ChildAuthorizations" collection of an activity. Reads go through the base
 * getChildCollection. NewChild resolves the model's AuthorizedBy reference in the list's database
 * and adds an authorization for that location. ObjectPropertyIdsToValidate pairs one property id
 * with the Location object type.
 */
using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.ServiceModel;
using System.Collections.Generic;
using Database = IXVEVO.GARROLOR.SDK.Database;

namespace IXVEVO.GARROLOR.Service
{
	public class Activity_ChildAuthorizationsCustomProperty : BaseChildCollectionCustomProperty
	{
        /// <summary>
        /// Built on the first read of ObjectPropertyIdsToValidate and then reused for later reads
        /// on the same instance.
        /// </summary>
        Dictionary<string, SDK.BaseObjectTypes> _objectPropertyIdsToValidate;
        public override Dictionary<string, SDK.BaseObjectTypes> ObjectPropertyIdsToValidate
        {
            get
            {
                if (_objectPropertyIdsToValidate == null)
                {
                    _objectPropertyIdsToValidate = new Dictionary<string, SDK.BaseObjectTypes>();
                    _objectPropertyIdsToValidate.Add(((SDK.PropertyIds)1260).ToString(), SDK.BaseObjectTypes.Location);
                }
                return _objectPropertyIdsToValidate;
            }
        }
		public override SDK.TrimChildObject NewChild(SDK.TrimChildObjectList list, ServiceModel.TrimObject childObject, SDK.TrimMainObject mainObject)
		{
            using (var db = list.Database)
            {                
                // If AuthorizedBy does not resolve to a Location, addAuth is null and is still
                // passed to NewAuthorization.
                var addAuth = (childObject as ServiceModel.ActivityAuthorization).AuthorizedBy.FindTrimObject(db) as SDK.Location;
                return (list as ActivityAuthorizations).NewAuthorization(addAuth);
            }
		}

		public override ServiceModel.BaseObjectTypes ChildType
		{
			get { return ServiceModel.BaseObjectTypes.ActivityAuthorization; }
		}
		
		public override string PropertyName
		{
			get { return "ChildAuthorizations"; }
		}

        public override bool IsUsedFor(SDK.TrimObject tmo, string propName)
		{

			return tmo is SDK.Activity;
		}

		public override object GetProperty(SDK.TrimObject tmo, Database database
			, IMainObjectRequest request)
		{
			return this.getChildCollection<ServiceModel.ActivityAuthorization>(tmo, database, request);
		}
	}


}
