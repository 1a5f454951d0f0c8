/*
 * Builds a new SDK lookup item from a service-model lookup item. With a parent item it becomes
 * that item's next lower level, with a parent set it becomes a new item in that set, and with
 * neither it fails.
 */
using IXVEVO.GARROLOR.SDK;
using ServiceModel = IXVEVO.GARROLOR.ServiceModel;

namespace IXVEVO.GARROLOR.Service
{
    public class LookupItemConstructor : BaseTrimMainObjectConverter
    {
           
        public override ServiceModel.BaseObjectTypes TypeToConvert
        {
            get
            {
                return ServiceModel.BaseObjectTypes.LookupItem;
            }
        }

        public override TrimMainObject Construct(Database database, ServiceModel.TrimObject trimObject)
        {
            // A parent item takes precedence over a parent set and is found or created in the
            // database before the lower level is added.
            if ((trimObject as ServiceModel.LookupItem).ParentItem != null) return ((trimObject as ServiceModel.LookupItem).ParentItem.FindOrCreateTrimObject(database) as LookupItem).NewLowerLevel();

            if ((trimObject as ServiceModel.LookupItem).ParentSet != null) return new LookupItem((trimObject as ServiceModel.LookupItem).ParentSet.FindOrCreateTrimObject(database) as SDK.LookupSet);

            throw new ObjectRequiredException(database, BaseObjectTypes.LookupSet, (BaseObjectTypes)trimObject.TrimType);
        }
    }
}
