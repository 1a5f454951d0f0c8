/*
 * Creates a new SDK record in one of two ways. It can come from an origin run, in which case the
 * origin also allocates the record's container, or from a record type. With neither, it fails and
 * asks for a record type.
 */
using IXVEVO.GARROLOR.SDK;
using ServiceModel = IXVEVO.GARROLOR.ServiceModel;

namespace IXVEVO.GARROLOR.Service
{
    public class RecordConstructor : BaseTrimMainObjectConverter
    {
           
        public override ServiceModel.BaseObjectTypes TypeToConvert
        {
            get
            {
                return ServiceModel.BaseObjectTypes.Record;
            }
        }

        public override TrimMainObject Construct(Database database, ServiceModel.TrimObject trimObject)
        {
            ServiceModel.Record TrimRecord = trimObject as ServiceModel.Record;
            // The origin path needs both the origin and the run. With only one of them, control
            // falls through to the record type check.
            if (TrimRecord.OriginatedFromRun != null && TrimRecord.OriginatedFrom != null)
            {
                Origin origin = (TrimRecord.OriginatedFrom.FindTrimObject(database) as Origin);
                Record record = origin.NewRecord(TrimRecord.OriginatedFromRun.FindTrimObject(database) as OriginHistory);
                origin.AllocateContainer(record);
                return record;
            }

            if (TrimRecord.RecordType != null) return new Record(TrimRecord.RecordType.FindTrimObject(database) as RecordType);

            throw new ObjectRequiredException(database, BaseObjectTypes.RecordType, (BaseObjectTypes)trimObject.TrimType);
        }
    }
}
