/*
 * Exposes a record's relationships as the ChildRelationships collection property on Record
 * objects. Reads go through getChildCollection with the RecordRelationship model. Writes attach a
 * relationship to the main record directly instead of returning an item for the list. Validation
 * checks RelationRecord as a reference to a Record and RelationType as a plain property.
 */
using System.Collections.Generic;

using IXVEVO.GARROLOR.SDK;


namespace IXVEVO.GARROLOR.Service
{
   public class Record_ChildRelationshipsCustomProperty : BaseChildCollectionCustomProperty
   {
      /// <summary>
      /// Created lazily with a single entry, RelationRecord mapped to Record, and cached for this
      /// instance.
      /// </summary>
      private Dictionary<string, BaseObjectTypes> _objectPropertyIdsToValidate;
      public override Dictionary<string, BaseObjectTypes> ObjectPropertyIdsToValidate
      {
         get
         {
            if (_objectPropertyIdsToValidate == null)
            {
               _objectPropertyIdsToValidate = new Dictionary<string, BaseObjectTypes>();
               _objectPropertyIdsToValidate.Add(PropertyIds.RelationRecord.ToString(), BaseObjectTypes.Record);
            }
            return _objectPropertyIdsToValidate;
         }
      }

      /// <summary>
      /// A new one-element array is built on every read, so no array instance is shared between
      /// callers.
      /// </summary>
      public override string[] PropertyIdsToValidate
      {
         get
         {
            return new string[] { PropertyIds.RelationType.ToString() };
         }
      }

      /// <summary>
      /// The related record is found in the list's database and attached to the main record with
      /// AttachRelationship, which uses the inner value of the nested nullable RelationType. The
      /// method then returns null, so the caller gets no child object back. mainObject must be a
      /// Record.
      /// </summary>
      public override TrimChildObject NewChild(TrimChildObjectList list, IXVEVO.GARROLOR.ServiceModel.TrimObject childObject, TrimMainObject mainObject)
      {
         using (Database db = list.Database)
         {
            ServiceModel.RecordRelationship newitem = childObject as ServiceModel.RecordRelationship;
            Record rec = newitem.RelatedRecord.FindTrimObject(db) as Record;
            (mainObject as Record).AttachRelationship(rec, newitem.RelationType.Value.Value);
            return null;
         }
      }

      public override IXVEVO.GARROLOR.ServiceModel.BaseObjectTypes ChildType
      {
         get { return IXVEVO.GARROLOR.ServiceModel.BaseObjectTypes.RecordRelation; }
      }

      public override string PropertyName
      {
         get { return "ChildRelationships"; }
      }

      public override bool IsUsedFor(TrimObject tmo, string propName)
      {
         return (tmo is Record);
      }

      public override object GetProperty(TrimObject tmo, IXVEVO.GARROLOR.SDK.Database database, IXVEVO.GARROLOR.ServiceModel.IMainObjectRequest request)
      {
         return getChildCollection<IXVEVO.GARROLOR.ServiceModel.RecordRelationship>(tmo, database, request);
      }
   }
}
