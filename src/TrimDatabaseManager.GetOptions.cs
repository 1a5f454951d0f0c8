using System;
using System.Collections.Generic;
using System.Linq;

namespace IXVEVO.GARROLOR.Service
{
    public partial class TrimDatabaseManager
    {
        public object GetOptions(ServiceModel.UserOptionSetIds userOptionSet)
        {
            return GetOptions((SDK.UserOptionSetIds)userOptionSet);
        }

        /// <summary>
        /// Reads the user's option set from the database into its model, in a UserOptionsResponse:
        /// every property id the option set's model exposes; for the search method sets the clauses,
        /// and for the tray set the filters and sorts, kept per object type or tray.
        /// </summary>
        public object GetOptions(SDK.UserOptionSetIds userOptionSetId)
        {
            var modelSetId = (ServiceModel.UserOptionSetIds)userOptionSetId;
            var optionSet = new SDK.TrimUserOptionSet(_database, userOptionSetId);
            var options = MakePropertyConverter().Convert(optionSet,
                Enum.GetValues(typeof(SDK.PropertyIds)).Cast<SDK.PropertyIds>(), modelSetId);

            if (options is ServiceModel.RecentSearchMethodsUserOptions)
                (options as ServiceModel.RecentSearchMethodsUserOptions).SearchClauses = getSearchMethods(modelSetId);
            else if (options is ServiceModel.FavoriteSearchMethodsUserOptions)
                (options as ServiceModel.FavoriteSearchMethodsUserOptions).SearchClauses = getSearchMethods(modelSetId);
            else if (options is ServiceModel.TraySortAndFilterUserOptions)
                getTrayOptions(options as ServiceModel.TraySortAndFilterUserOptions);

            return new ServiceModel.UserOptionsResponse { UserOptions = options };
        }

        /// <summary>The kept search methods of each object type that has any, as setClauses reads them.</summary>
        ServiceModel.ClausesDictionary getSearchMethods(ServiceModel.UserOptionSetIds optionsSet)
        {
            var clauses = new ServiceModel.ClausesDictionary();
            foreach (SDK.BaseObjectTypes trimType in Enum.GetValues(typeof(SDK.BaseObjectTypes)))
            {
                var methods = getClausesFromUserOptions(optionsSet, trimType);
                if (methods.Count > 0)
                    clauses[(ServiceModel.BaseObjectTypes)trimType] = methods.Select(m => new ServiceModel.SearchClauseOrFieldDef
                    {
                        ClauseName = m.ClauseName,
                        ClauseId = m.IsField ? null : m.ClauseId.ToString(),
                        FieldUri = m.IsField ? m.Field.Uri.Value : 0
                    }).ToList();
            }
            return clauses;
        }

        /// <summary>The kept favourite and tray filters and sorts, as updateTrayUserOptions writes them.</summary>
        void getTrayOptions(ServiceModel.TraySortAndFilterUserOptions options)
        {
            var tray = new SDK.TraySortAndFilterUserOptions(_database);
            options.DefaultFavoriteFilter = kept<ServiceModel.BaseObjectTypes>(t => tray.GetDefaultFavoriteFilters((SDK.BaseObjectTypes)t));
            options.DefaultFavoritesSort = kept<ServiceModel.BaseObjectTypes>(t => tray.GetDefaultFavoritesSort((SDK.BaseObjectTypes)t));
            options.DefaultRecordFilters = kept<ServiceModel.TrayType>(t => tray.GetDefaultRecordFilters((SDK.TrayType)t));
            options.DefaultRecordSort = kept<ServiceModel.TrayType>(t => tray.GetDefaultRecordSort((SDK.TrayType)t));
        }

        static Dictionary<TKey, string> kept<TKey>(Func<TKey, string> read)
        {
            return Enum.GetValues(typeof(TKey)).Cast<TKey>().Distinct()
                .Select(key => new { key, value = read(key) }).Where(kv => kv.value != null)
                .ToDictionary(kv => kv.key, kv => kv.value);
        }
    }
}
