/*
 * Replaces references to a schedule with another schedule named in the request. Two request flags
 * control whether the old schedule is made inactive and whether records that are already archived
 * are included.
 */
using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.ServiceModel;
using System.Collections.Generic;
using BaseObjectTypes = IXVEVO.GARROLOR.SDK.BaseObjectTypes;
using Schedule = IXVEVO.GARROLOR.SDK.Schedule;

namespace IXVEVO.GARROLOR.Service
{
    public class ReplaceReferencesService : MethodServiceBase, IMainObjectActionService
    {
        public IEnumerable<BaseObjectTypes> SupportedTrimTypes
        {
            get
            {
                return new BaseObjectTypes[] { BaseObjectTypes.Schedule };
            }
        }

        public object Post(ReplaceReferences request)
        {
            return doPost<Schedule>(request, trimMainObject => {
                // A missing replacement fails before the schedule null check, and the exception
                // names the parameter.
                if (request.replacement == null)
                {
                    throw new ParameterRequiredException("replacement");
                }
                if(trimMainObject != null) {
                // The replacement is found in Database and cast to Schedule. makeScheduleInactive
                // and replaceOnAlreadyArchivedRecords are passed through in that order.
                trimMainObject.ReplaceReferences(request.replacement.FindTrimObject(Database) as Schedule, request.makeScheduleInactive, request.replaceOnAlreadyArchivedRecords);
                }
            });
        }
    }
}
