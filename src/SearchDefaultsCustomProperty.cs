/*
 * Reads and writes a person's default search filters and sort strings, keyed by object type id, as
 * the SearchDefaults property on Location objects. Reading builds a search for each object type,
 * loads its stored defaults, and keeps only the types that have a filter or a sort. Writing
 * replaces the stored defaults for each type in the supplied dictionary. For each such type it
 * clears a new search, applies the given clauses and sort, and saves both as the default.
 */
using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.Service.ModelToSDKconvert;
using IXVEVO.GARROLOR.ServiceModel;
using ServiceStack;
using System;
using Database = IXVEVO.GARROLOR.SDK.Database;
using Location = IXVEVO.GARROLOR.SDK.Location;
using TrimMainObjectSearch = IXVEVO.GARROLOR.SDK.TrimMainObjectSearch;

namespace IXVEVO.GARROLOR.Service
{
	[Api(Description = "All of the default filters and sort strings saved by this person against various object types.")]
	public class SearchDefaultsCustomProperty : BaseCustomProperty
	{
		 /// <summary>
		 /// Loops over the object definitions that GetObjectDefs returns for
		 /// TrimObjectType.Container, giving each a fresh search set to its defaults. A type with
		 /// neither a filter string nor a sort string gets no entry, so the dictionary holds only
		 /// types with saved defaults. Whichever of the two blocks below runs first creates the
		 /// entry.
		 /// </summary>
		 public override object GetProperty(IXVEVO.GARROLOR.SDK.TrimObject tmo, Database database, IMainObjectRequest request)
		 {
				SearchDefaultsDictionary returnVal = new SearchDefaultsDictionary();

				var objDefs = Extensions.GetObjectDefs(TrimObjectType.Container, false, false, database);
				for (int i = 0; i < objDefs.Length; i++)
				{
					 TrimMainObjectSearch search = new TrimMainObjectSearch(database, (IXVEVO.GARROLOR.SDK.BaseObjectTypes)objDefs[i].Id);
					 search.SetFiltersToDefault();
					 search.SetSortToDefault();

					 if (!string.IsNullOrEmpty(search.FilterString))
					 {
							if (!returnVal.ContainsKey(objDefs[i].Id))
							{
								returnVal[objDefs[i].Id] = new UserSearchDefaults();
							}
							// The filters are rebuilt as model clauses from GetFiltersAsArray,
							// replacing any list the entry already holds.
							returnVal[objDefs[i].Id].Filters = new System.Collections.Generic.List<IXVEVO.GARROLOR.ServiceModel.TrimSearchClause>();
							foreach (var clause in search.GetFiltersAsArray())
							{
								returnVal[objDefs[i].Id].Filters.Add(clause.ToModel(database));
							}
					 }
					 if (!string.IsNullOrEmpty(search.SortString))
					 {
							if (!returnVal.ContainsKey(objDefs[i].Id))
							{
								returnVal[objDefs[i].Id] = new UserSearchDefaults();
							}
							returnVal[objDefs[i].Id].SortString = search.SortString;
					 }

				}

				return returnVal;
		 }

		/// <summary>
		 /// Update the property with the supplied value
		 /// </summary>
		 /// <param name="tmo">The object to update - may be null</param>
		 /// <param name="val">The value to set</param>
		 /// <param name="request">The request data - use for any additional data for changed properties</param>
	 	public override void updateProperty(IXVEVO.GARROLOR.SDK.TrimObject tmo, object val, IXVEVO.GARROLOR.ServiceModel.PropertySet request)
	 	{
		 // A value of any other type is ignored without error.
		 if (val is SearchDefaultsDictionary)
		 {
				SearchDefaultsDictionary defaults = val as SearchDefaultsDictionary;
				if (defaults != null)
				{
					using (var hpDb = tmo.Database)
					{
						foreach (var key in defaults.Keys)
						{
							TrimMainObjectSearch search = new TrimMainObjectSearch(hpDb, (IXVEVO.GARROLOR.SDK.BaseObjectTypes)key);
							// Because the search is cleared first and then saved below, a key
							// whose Filters or SortString is null ends up with no saved filter or
							// sort for that type.
							search.ClearFilters();
							search.ClearSort();
							if (defaults[key] != null && defaults[key].Filters != null)
							{
								foreach (var clause in defaults[key].Filters)
								{
									search.AddFilterClause(clause.ToSDK(search.TrimType, hpDb));
								}
							}
							if (defaults[key] != null && defaults[key].SortString != null)
							{
								search.SetSortString(defaults[key].SortString);
							}
							// Both defaults are saved for every key, whether or not clauses or a
							// sort were supplied.
							search.SaveFiltersAsDefault();
							search.SaveSortAsDefault();
						}
					}
					return;
				}
		 }
	 	}

		/// <summary>
		/// Returns whether or not the serialisation code is allowed to update this property during serialisation
		/// </summary>
		public override bool ReadOnly
		{
			get
			{
				return false;
			}
		}

		public override string PropertyName
		{
			get { return "SearchDefaults"; }
		}

		public override bool IsUsedFor(IXVEVO.GARROLOR.SDK.TrimObject tmo, string propName)
		{
			 return tmo is Location;
		}

		public override Type Parameters
		{
			 get { return null; }
		}
	}
}
