/*
 * Exposes a record's jurisdictions as the ChildJurisdictions collection property, which applies
 * only to Record objects. Reads go through the base class's getChildCollection with the
 * RecordJurisdiction model type. Adding a child looks up the model's Jurisdiction reference in the
 * list's database and creates the entry on the RecordJurisdictions list. The validation map ties
 * the JurisdictionRecord property id to the Jurisdiction object type.
 */
using System.Collections.Generic;

using IXVEVO.GARROLOR.SDK;


namespace IXVEVO.GARROLOR.Service
{
   public class Record_ChildJurisdictionsCustomProperty : BaseChildCollectionCustomProperty
   {
      /// <summary>
      /// Built on the first read of ObjectPropertyIdsToValidate, then reused by the same instance
      /// on later reads.
      /// </summary>
      private Dictionary<string, BaseObjectTypes> _objectPropertyIdsToValidate;
      public override Dictionary<string, BaseObjectTypes> ObjectPropertyIdsToValidate
      {
         get
         {
            if (_objectPropertyIdsToValidate == null)
            {
               _objectPropertyIdsToValidate = new Dictionary<string, BaseObjectTypes>();
               _objectPropertyIdsToValidate.Add(PropertyIds.JurisdictionRecord.ToString(), BaseObjectTypes.Jurisdiction);
            }
            return _objectPropertyIdsToValidate;
         }
      }

      /// <summary>
      /// Turns a service model RecordJurisdiction into a list entry. The referenced jurisdiction is
      /// found with FindTrimObject in the list's database and passed to RecordJurisdictions.New,
      /// whose result is returned. The list must be a RecordJurisdictions and the child a
      /// RecordJurisdiction, because the as casts give null for any other type.
      /// </summary>
      public override TrimChildObject NewChild(TrimChildObjectList list, IXVEVO.GARROLOR.ServiceModel.TrimObject childObject, TrimMainObject mainObject)
      {
         using (Database db = list.Database)
         {
            ServiceModel.RecordJurisdiction newjur = childObject as ServiceModel.RecordJurisdiction;
            Jurisdiction jur = newjur.Jurisdiction.FindTrimObject(db) as Jurisdiction;
            return (list as RecordJurisdictions).New(jur);
		 }
      }

      public override IXVEVO.GARROLOR.ServiceModel.BaseObjectTypes ChildType
      {
         get { return IXVEVO.GARROLOR.ServiceModel.BaseObjectTypes.Jurisdiction; }
      }

      public override string PropertyName
      {
         get {return "ChildJurisdictions";}
      }

      public override bool IsUsedFor(TrimObject tmo, string propName)
      {
         return (tmo is Record);
      }

      public override object GetProperty(TrimObject tmo, IXVEVO.GARROLOR.SDK.Database database, IXVEVO.GARROLOR.ServiceModel.IMainObjectRequest request)
      {
         return getChildCollection<IXVEVO.GARROLOR.ServiceModel.RecordJurisdiction>(tmo, database, request);
      }

   }
}
