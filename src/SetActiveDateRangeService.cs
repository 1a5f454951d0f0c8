/*
 * Sets the valid-from and valid-to dates on object types whose definition reports
 * HasValidDateRange. doPost hands the resolved object, typed only as SDK.TrimObject, to a callback
 * that converts both request dates against the current database.
 */
using System.Collections.Generic;

using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.ServiceAPI;
using IXVEVO.GARROLOR.ServiceAPI.Model;
using IXVEVO.GARROLOR.ServiceModel;

using ServiceStack;
using Throw = IXVEVO.GARROLOR.Framework.Services.Util.Throw;
using BaseObjectTypes = IXVEVO.GARROLOR.SDK.BaseObjectTypes;

namespace IXVEVO.GARROLOR.Service
{
    public class SetActiveDateRangeService
        : MethodServiceBase,
            IMainObjectActionService
    {
        public object Post(SetActiveDateRange request)
        {
            return this.doPost<SDK.TrimObject>(
                request,
                trimMainObject =>
                {
                    // A null object makes the callback do nothing. Otherwise the setter is reached
                    // through the ITrimActiveDates interface.
                    if (trimMainObject != null)
                    {
                        (trimMainObject as ITrimActiveDates)
                        .SetActiveDateRange(request.ValidFromDate.ToTrimDateTime(this.Database), request.ValidToDate.ToTrimDateTime(this.Database));
                    }
                } );
        }

        public IEnumerable<BaseObjectTypes> SupportedTrimTypes
        {
            get
            {
                // The supported set is built from a predicate over object definitions rather than
                // a fixed list, so it follows HasValidDateRange.
                return MethodServiceBase.getSupportedTypesFor( objectDef => objectDef.HasValidDateRange );
            }
        }
    }

}
