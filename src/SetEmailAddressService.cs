/*
 * Sets an email address on a location e-address object. Post passes a lambda to the inherited
 * doPost<LocationEAddress> that calls SetEmailAddress with three request values.
 */
using System.Collections.Generic;

using IXVEVO.GARROLOR.Framework;
using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.ServiceModel;
using BaseObjectTypes = IXVEVO.GARROLOR.SDK.BaseObjectTypes;
using LocationEAddress = IXVEVO.GARROLOR.SDK.LocationEAddress;

namespace IXVEVO.GARROLOR.Service
{
    public class SetEmailAddressService : MethodServiceBase, IMainObjectActionService
    {
        /// <summary>REQUIRED SERVICE METHOD 
        /// </summary>
        public IEnumerable<BaseObjectTypes> SupportedTrimTypes
        {
            get
            {
                return new BaseObjectTypes[] { BaseObjectTypes.LocationEAddress };
            }
        }

        public object Post(SetEmailAddress request)
        {
            return doPost<LocationEAddress>(request,
                (trimMainObject) =>
                {
                    // The values are passed straight through in the order address string, name and
                    // type, and the call is skipped for a null object.
                    if (trimMainObject != null)
                        trimMainObject.SetEmailAddress(request.EmailAddressString, request.EmailName, request.EmailAddressType);
                });
        }

    }
}
