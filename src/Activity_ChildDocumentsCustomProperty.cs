/*
 * Provides the "ChildDocuments" collection of an activity. Reads go through getChildCollection.
 * NewChild adds a document reference by the model's DocumentId. One property id is named for
 * validation.
 */
using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.ServiceModel;
using Database = IXVEVO.GARROLOR.SDK.Database;

namespace IXVEVO.GARROLOR.Service
{
	public class Activity_ChildDocumentsCustomProperty : BaseChildCollectionCustomProperty
	{

        public override string[] PropertyIdsToValidate
        {
            get { return new string[] { ((SDK.PropertyIds)1216).ToString() }; }
        }
		public override SDK.TrimChildObject NewChild(SDK.TrimChildObjectList list, ServiceModel.TrimObject childObject, SDK.TrimMainObject mainObject)
		{
            using (var db = list.Database)
            {
                var cDoc = childObject as ServiceModel.ActivityDocument;
                // An empty or whitespace DocumentId is rejected before the list is touched.
                if (string.IsNullOrWhiteSpace(cDoc.DocumentId))
                    throw new ParameterRequiredException("DocumentId");
                // When the list is not an ActivityDocuments, no child is created and null is
                // returned.
                if (list is ActivityDocuments)
                    return (list as ActivityDocuments).NewReference(cDoc.DocumentId);
                return null;
            }
		}

		public override ServiceModel.BaseObjectTypes ChildType
		{
			get { return ServiceModel.BaseObjectTypes.ActivityDocument; }
		}

		public override string PropertyName
		{
			get { return "ChildDocuments"; }
		}

        public override bool IsUsedFor(SDK.TrimObject tmo, string propName)
		{

			return tmo is SDK.Activity;
		}

		public override object GetProperty(SDK.TrimObject tmo, Database database
			, IMainObjectRequest request)
		{
			return this.getChildCollection<ServiceModel.ActivityDocument>(tmo, database, request);
		}
	}
}
