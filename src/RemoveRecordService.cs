/*
 * Removes one record from a consignment. Post passes a lambda to the inherited doPost<Consignment>
 * that requires RecordToRemove, resolves it in Database as a Record and calls RemoveRecord with
 * it.
 */
using System.Collections.Generic;

using IXVEVO.GARROLOR.Framework;
using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.ServiceModel;
using BaseObjectTypes = IXVEVO.GARROLOR.SDK.BaseObjectTypes;
using Consignment = IXVEVO.GARROLOR.SDK.Consignment;
using ObjectDef = IXVEVO.GARROLOR.SDK.ObjectDef;
using Record = IXVEVO.GARROLOR.SDK.Record;

namespace IXVEVO.GARROLOR.Service
{
    public class RemoveRecordService : MethodServiceBase, IMainObjectActionService
    {
        /// <summary>REQUIRED SERVICE METHOD 
        /// </summary>
        public IEnumerable<BaseObjectTypes> SupportedTrimTypes
        {
            get
            {
                return new BaseObjectTypes[] { BaseObjectTypes.Consignment };
            }
        }

        public object Post(RemoveRecord request)
        {
            return doPost<Consignment>(request,
                (trimMainObject) =>
                {
                    // This check comes before the consignment null test. Its exception text is the
                    // caption of the record object type, built from an ObjectDef for Database.
                    if (request.RecordToRemove == null)
                        throw new ParameterRequiredException(new ObjectDef(BaseObjectTypes.Record, Database).Caption);

                    if (trimMainObject != null)
                        trimMainObject.RemoveRecord(request.RecordToRemove.FindTrimObject(Database) as Record);
                });
        }

    }
}
