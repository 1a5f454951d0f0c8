/*
 * Provides the "ChildOccurrences" collection of an archive event. Reads go through
 * getChildCollection. NewChild adds the occurrence on the main object rather than the list,
 * picking the NewOccurrence overload by which model fields are set.
 */
using System;
using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.ServiceModel;
using Database = IXVEVO.GARROLOR.SDK.Database;

namespace IXVEVO.GARROLOR.Service
{
	public class ArchiveEvent_ChildOccurrencesCustomProperty : BaseChildCollectionCustomProperty
	{
		public override SDK.TrimChildObject NewChild(SDK.TrimChildObjectList list, ServiceModel.TrimObject childObject, SDK.TrimMainObject mainObject)
		{
			using (var db = list.Database)
			{
				var occurrence = childObject as ServiceModel.ArchiveEventOccurrence;
				var aev = mainObject as SDK.ArchiveEvent;
				// With no OccurrenceDate the no-argument overload is used. With a date but null
				// Notes only the date is passed. With both set, the date and notes are passed.
				if (aev != null)
				{
					if (occurrence.OccurrenceDate != null)
					{
						if (occurrence.Notes != null)
						{
							SDK.TrimDateTime d = occurrence.OccurrenceDate.ToTrimDateTime(db);
							return aev.NewOccurrence(d, occurrence.Notes);
						}
						return aev.NewOccurrence(occurrence.OccurrenceDate.ToTrimDateTime(db));
					}
					return aev.NewOccurrence();
				}
				// A main object that is not an ArchiveEvent cannot take an occurrence.
				throw new ApplicationException("Error creating Archive Event Occurrence.");
			}
		}

		public override ServiceModel.BaseObjectTypes ChildType
		{
			get { return ServiceModel.BaseObjectTypes.ArchiveEventOccurrence; }
		}

		public override string PropertyName
		{
			get { return "ChildOccurrences"; }
		}

		public override bool IsUsedFor(SDK.TrimObject tmo, string propName)
		{

			return tmo is SDK.ArchiveEvent;
		}

		public override object GetProperty(SDK.TrimObject tmo, Database database, IMainObjectRequest request)
		{
			return this.getChildCollection<ServiceModel.ArchiveEventOccurrence>(tmo, database, request);
		}
	}
}
