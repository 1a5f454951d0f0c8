/*
 * Creates a new SDK archive event from a service-model archive event, for the archive event type
 * that TypeToConvert reports, and binds it to the given database. An occurrence type must be
 * supplied first.
 */
using IXVEVO.GARROLOR.ServiceModel;
using System;
using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.ServiceModel.DataModel.Core;
using IXVEVO.GARROLOR.Service.ModelToSDKconvert;
using PropertyIds = IXVEVO.GARROLOR.SDK.PropertyIds;

namespace IXVEVO.GARROLOR.Service.MainObjectConstructors
{
    /// <summary>
    /// A Custom contructor for Archive Event objects 
    /// </summary>
    public class ArchiveEventConstructor : BaseTrimMainObjectConverter
    {
        public override ServiceModel.BaseObjectTypes TypeToConvert
        {
            get
            {
                return ServiceModel.BaseObjectTypes.ArchiveEvent;
            }
        }
        public override IXVEVO.GARROLOR.SDK.TrimMainObject Construct(SDK.Database database, ServiceModel.TrimObject trimObject)
        {
            var ae = trimObject as IXVEVO.GARROLOR.ServiceModel.ArchiveEvent;
            // The type test rejects both null and any object that is not an archive event, so the
            // cast above can't leave ae null.
            if (!(trimObject is ServiceModel.ArchiveEvent))
                throw new System.ApplicationException("TrimObject is null");

            // Without an occurrence type no event can be built, so its absence is reported against
            // that property.
            if (ae.OccurrenceType == null)
            {
                throw new ParameterRequiredException(PropertyIds.ArchiveEventOccurrenceType);

            }
            return new SDK.ArchiveEvent(database, ae.OccurrenceType.Value.Value); 
        }
    }
}
