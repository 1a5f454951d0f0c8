/*
 * Exposes a record's renditions as the ChildRenditions collection property on Record objects. A
 * new rendition is built from an uploaded file. The model's FromFileName is opened as a TempFile
 * under the configured upload base path for the database's current user. The file's path, the
 * rendition type and the description are then passed to RecordRenditions.NewRendition.
 */
using IXVEVO.GARROLOR.SDK;


namespace IXVEVO.GARROLOR.Service
{
   public class Record_ChildRenditionsCustomProperty : BaseChildCollectionCustomProperty
   {
      public override string[] PropertyIdsToValidate
      {
         get
         {
            // FromFileName is given as literal text, while the other two names come from
            // PropertyIds.
            return new string[] { "FromFileName", PropertyIds.TypeOfRendition.ToString(), PropertyIds.Description.ToString() };
         }
      }

      public override TrimChildObject NewChild(TrimChildObjectList list, IXVEVO.GARROLOR.ServiceModel.TrimObject childObject, TrimMainObject mainObject)
      {
         using (Database db = list.Database)
         {
            ServiceModel.RecordRendition frommodel = childObject as ServiceModel.RecordRendition;
            IConfig config = ConfigManager.GetConfig();
            // NewRendition is called inside this using block, so the temporary file is still
            // present when the rendition is created from it.
            using (TempFile file = new TempFile(frommodel.FromFileName, false, config.UploadBasePath, db.CurrentUser))
            {
               return (list as RecordRenditions).NewRendition(file.Path, frommodel.TypeOfRendition.Value.Value, frommodel.Description);
            }
         }
      }

      public override IXVEVO.GARROLOR.ServiceModel.BaseObjectTypes ChildType
      {
         get { return IXVEVO.GARROLOR.ServiceModel.BaseObjectTypes.Rendition; }
      }

      public override string PropertyName
      {
         get { return "ChildRenditions"; }
      }

      public override bool IsUsedFor(TrimObject tmo, string propName)
      {
         return (tmo is Record);
      }

      public override object GetProperty(TrimObject tmo, IXVEVO.GARROLOR.SDK.Database database, IXVEVO.GARROLOR.ServiceModel.IMainObjectRequest request)
      {
         return getChildCollection<IXVEVO.GARROLOR.ServiceModel.RecordRendition>(tmo, database, request);
      }
   }
}
