/*
 * Supplies the "ChildDocuments" child collection of a workflow, following the same pattern as the
 * workflow-template version. The base collection class handles reading and changing the list. This
 * class provides the element type, a one-entry validation map, and the NewChild step. NewChild
 * resolves an incoming WorkflowDocument's record in the list's database and passes it to
 * WorkflowDocuments.NewReference. IsUsedFor restricts the property to Workflow objects.
 */
using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.ServiceAPI;
using IXVEVO.GARROLOR.ServiceModel;
using ServiceStack;
using System.Collections.Generic;
using Database = IXVEVO.GARROLOR.SDK.Database;
using BaseObjectTypes = IXVEVO.GARROLOR.SDK.BaseObjectTypes;
using TrimObject = IXVEVO.GARROLOR.SDK.TrimObject;
using TrimMainObject = IXVEVO.GARROLOR.SDK.TrimMainObject;
using TrimChildObject = IXVEVO.GARROLOR.SDK.TrimChildObject;
using PropertyIds = IXVEVO.GARROLOR.SDK.PropertyIds;
using Record = IXVEVO.GARROLOR.SDK.Record;
using Workflow = IXVEVO.GARROLOR.SDK.Workflow;

namespace IXVEVO.GARROLOR.Service
{
    public class Workflow_ChildDocumentsCustomProperty : BaseChildCollectionCustomProperty
    {
        /// <summary>
        /// This map is created lazily on the first get and reused after that.
        /// </summary>
        private Dictionary<string, BaseObjectTypes> _objectPropertyIdsToValidate;
        public override Dictionary<string, BaseObjectTypes> ObjectPropertyIdsToValidate
        {
            get
            {
                if (_objectPropertyIdsToValidate == null)
                {
                    _objectPropertyIdsToValidate = new Dictionary<string, BaseObjectTypes>();
                    // It maps the workflow-document record property, keyed by its name, to the
                    // Record object type.
                    _objectPropertyIdsToValidate.Add(PropertyIds.WorkflowDocumentRecord.ToString(), BaseObjectTypes.Record);
                }
                return _objectPropertyIdsToValidate;
            }
        }

        public override TrimChildObject NewChild(TrimChildObjectList list, ServiceModel.TrimObject childObject, TrimMainObject mainObject)
        {
            // The list's database is the request's, so it is left open.
            var db = list.Database;
            // The incoming child is read as a WorkflowDocument, and its Record reference is looked
            // up in the list's database. A found object that is not a Record becomes null.
            Record r = (childObject as ServiceModel.WorkflowDocument).Record.FindTrimObject(db) as Record;
            // The list passed in is cast to WorkflowDocuments to reach NewReference.
            return (list as WorkflowDocuments).NewReference(r);
        }

        public override ServiceModel.BaseObjectTypes ChildType
        {
            get
            {
                return ServiceModel.BaseObjectTypes.WorkflowDocument;
            }
        }

        public override string PropertyName
        {
            get { return "ChildDocuments";}
        }

        public override bool IsUsedFor(SDK.TrimObject tmo, string propName)
        {
            // This type check separates this class from the template version, which uses the same
            // property name.
            return tmo is Workflow;
        }

        public override object GetProperty(TrimObject tmo, Database database, IMainObjectRequest request)
        {
            // This delegates to the base collection reader, with WorkflowDocument as the element
            // type.
            return getChildCollection<ServiceModel.WorkflowDocument>(tmo, database, request);
        }
    }
}
