/*
 * Handles the child detail collection of a communication. Reading goes through the inherited child
 * collection helper. On update, the base class validates each new entry and then calls NewChild to
 * create it. Validation requires the CommunicatorIn reference to resolve to an existing object;
 * otherwise an ObjectRequiredException reports a CommunicationDetail.
 */
using System.Collections.Generic;
using IXVEVO.GARROLOR.SDK;
namespace IXVEVO.GARROLOR.Service
{
    public class Communication_ChildDetailsCustomProperty : BaseChildCollectionCustomProperty
    {
        /// <summary>
        /// Built once per instance on first read and reused afterwards.
        /// </summary>
        Dictionary<string, SDK.BaseObjectTypes> _objectPropertyIdsToValidate;
        public override Dictionary<string, BaseObjectTypes> ObjectPropertyIdsToValidate
        {
            get
            {
                if (_objectPropertyIdsToValidate == null)
                {
                    _objectPropertyIdsToValidate = new Dictionary<string, SDK.BaseObjectTypes>();
                    _objectPropertyIdsToValidate.Add(SDK.PropertyIds.CommunicatorIn.ToString(), SDK.BaseObjectTypes.CommunicationDetail);
                }
                return _objectPropertyIdsToValidate;
            }
        }
        /// <summary>
        /// The location is looked up in the list's database, which the using block disposes once
        /// creation ends.
        /// </summary>
        override public SDK.TrimChildObject NewChild(SDK.TrimChildObjectList list, ServiceModel.TrimObject childObject, SDK.TrimMainObject mainObject)
        {
            using (var database = list.Database)
            {
                var communicationChild = childObject as ServiceModel.CommunicationDetail;

                var CommunicatorIn = communicationChild.Location.FindTrimObject(database) as SDK.Location;
                // Without an AddressType the address type stays None.
                SDK.SnapAddressType addressType = SDK.SnapAddressType.None;
                if (communicationChild.AddressType != null)
                    addressType = (SDK.SnapAddressType)communicationChild.AddressType.Value.Value;

                // The first communicator added to an empty list defaults to To and later ones to
                // Cc; an explicit Direction replaces this default. Example: with two existing
                // details and no Direction, the new detail is Cc.
                SDK.CommunicatorType direction = list.Count == 0? SDK.CommunicatorType.To : SDK.CommunicatorType.Cc;
                if (communicationChild.Direction != null)
                    direction = (SDK.CommunicatorType)communicationChild.Direction.Value.Value;

                // The list is cast to the communication details type to reach NewCommunicator, and
                // Reference is passed as a string.
                return (list as SDK.CommunicationDetails).NewCommunicator(CommunicatorIn, addressType,direction, (string)communicationChild.Reference);
            }

        }

        public override IXVEVO.GARROLOR.ServiceModel.BaseObjectTypes ChildType
        {
            get
            {
                return ServiceModel.BaseObjectTypes.CommunicationDetail;
            }
        }


        public override string PropertyName
        {
            get
            {
                return "ChildDetails";
            }
        }

        public override bool IsUsedFor(TrimObject tmo, string propName)
        {
            return tmo is SDK.Communication;
        }
        public override object GetProperty(SDK.TrimObject tmo, Database database, ServiceModel.IMainObjectRequest request)
        {
            return this.getChildCollection<ServiceModel.CommunicationDetail>(tmo, database, request);
        }
    }
}
