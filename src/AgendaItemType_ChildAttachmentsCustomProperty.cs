/*
 * Provides the "ChildAttachments" collection of an agenda item type for reading only. Values come
 * from getChildCollection, and any attempt to add a child throws.
 */
using System;

using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.ServiceModel;
using Database = IXVEVO.GARROLOR.SDK.Database;

namespace IXVEVO.GARROLOR.Service
{
	public class AgendaItemType_ChildAttachmentsCustomProperty : BaseChildCollectionCustomProperty
	{
		public override SDK.TrimChildObject NewChild(SDK.TrimChildObjectList list, ServiceModel.TrimObject childObject, SDK.TrimMainObject mainObject)
		{
            // Attachments cannot be created through this property.
            throw new NotSupportedException();
		}

		public override ServiceModel.BaseObjectTypes ChildType
		{
			get { return ServiceModel.BaseObjectTypes.AgendaItemTypeAttachment; }
		}
		
		public override string PropertyName
		{
			get { return "ChildAttachments"; }
		}

        public override bool IsUsedFor(SDK.TrimObject tmo, string propName)
		{

			return tmo is SDK.AgendaItemType;
		}

		public override object GetProperty(SDK.TrimObject tmo, Database database
			, IMainObjectRequest request)
		{
			return this.getChildCollection<ServiceModel.AgendaItemTypeAttachment>(tmo, database, request);
		}
	}


}
