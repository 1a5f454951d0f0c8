/*
 * Rebuilds the service-model search that a history entry records: its object type, query, filter,
 * sort terms, and the ids of the search options currently set to true. Any other object, or a
 * history entry without a search, yields null.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using IXVEVO.GARROLOR.SDK;

namespace IXVEVO.GARROLOR.Service
{
  public class HistorySearchCustomProperty : BaseCustomProperty
  {

    public override object GetProperty(TrimObject tmo, Database database, ServiceModel.IMainObjectRequest request)
    {
      History currHistory = (tmo as History);
      if (currHistory != null && currHistory.IsSearch)
      {
        TrimMainObjectSearch tmos = currHistory.Search;
        if (tmos != null)
        {
          ServiceModel.TrimMainObjectSearch ret = new ServiceModel.TrimMainObjectSearch();
          ret.TrimType = (ServiceModel.BaseObjectTypes)tmos.TrimType;
          ret.q = tmos.SearchString;
          ret.Filter = tmos.FilterString;
          // The sort string is split on single spaces, so "a b" gives two terms and a doubled
          // space gives an empty entry.
          ret.sortBy = tmos.SortString.Split(' ');

          // Options are read from the search options of the search's own TrimType.
          var sof = PropertyDef.GetSearchOptionProperties(tmos.TrimType, database);
          List<string> soArray = new List<string>();
          foreach (var p in sof)
          {
            // Each option's current value is read as a boolean; only true ones are recorded, by
            // property id.
            if (tmos.GetSearchOption(p).GetCurrentValue().AsBool())
            {
              soArray.Add(p.Id.ToString());
            }
          }

          ret.Options = soArray.ToArray();

          return ret;
        }
      }

      return null;
    }

    public override string PropertyName
    {
      get { return "Search"; }
    }

    public override bool IsUsedFor(TrimObject tmo, string propName)
    {
      return (tmo is History);
    }
  }

}
