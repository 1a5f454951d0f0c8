// Stand-in for the records-management SDK and its server: plain and in memory, written from its callers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace IXVEVO.GARROLOR.SDK
{
    /// <summary>
    /// One set of user options of the current user: values by property id (and by name), kept in
    /// the database's settings per user, with one global copy that users start from.
    /// </summary>
    public class TrimUserOptionSet : TrimPropertySet
    {
        class Saved
        {
            public Dictionary<PropertyIds, object> Values;
            public Dictionary<string, object> Named;
        }

        public TrimUserOptionSet(Database database, UserOptionSetIds optionSetType)
        {
            Database = database;
            OptionSetType = optionSetType;
            if (!load(userKey))
                load(globalKey);
        }

        public UserOptionSetIds OptionSetType { get; }

        string userKey => "UserOptions:" + (Database.CurrentUser == null ? 0 : Database.CurrentUser.Uri.Value) + ":" + OptionSetType;
        string globalKey => "UserOptions:global:" + OptionSetType;

        bool load(string key)
        {
            object saved;
            lock (Database.Store.Settings)
                Database.Store.Settings.TryGetValue(key, out saved);
            var s = saved as Saved;
            if (s == null)
                return false;
            Values = new Dictionary<PropertyIds, object>(s.Values);
            Named = new Dictionary<string, object>(s.Named);
            return true;
        }

        void save(string key)
        {
            var s = new Saved { Values = new Dictionary<PropertyIds, object>(Values), Named = new Dictionary<string, object>(Named) };
            lock (Database.Store.Settings)
                Database.Store.Settings[key] = s;
        }

        /// <summary>Replaces the values with the global ones (or none).</summary>
        public void LoadFromGlobalSetting()
        {
            if (!load(globalKey))
            {
                Values.Clear();
                Named.Clear();
            }
        }

        /// <summary>Keeps the values as the current user's.</summary>
        public void Save() => save(userKey);

        /// <summary>Keeps the set the user has saved (these values when none is saved) as the global one.</summary>
        public void SaveAsGlobalSetting()
        {
            object saved;
            lock (Database.Store.Settings)
            {
                if (Database.Store.Settings.TryGetValue(userKey, out saved))
                    Database.Store.Settings[globalKey] = saved;
                else
                    save(globalKey);
            }
        }

        /// <summary>A value kept by name in the set.</summary>
        protected T GetOption<T>(string name, T fallback = default(T)) => GetNamed(name, fallback);

        protected void SetOption(string name, object value) => SetNamed(name, value);
    }

    /// <summary>Search methods (clauses and fields) a user keeps per object type.</summary>
    public abstract class SearchMethodsUserOptions : TrimUserOptionSet
    {
        protected SearchMethodsUserOptions(Database database, UserOptionSetIds optionSetType) : base(database, optionSetType) { }

        public SearchClauseOrFieldDefList GetMethods(BaseObjectTypes trimType)
        {
            var list = new SearchClauseOrFieldDefList();
            list.AddRange(GetOption("Methods:" + trimType, new string[0])
                .Select(key => SearchClauseOrFieldDef.FromKey(key, Database)).Where(m => m != null));
            return list;
        }

        public void SetMethods(SearchClauseOrFieldDefList methods, BaseObjectTypes trimType) =>
            SetOption("Methods:" + trimType, (methods ?? new SearchClauseOrFieldDefList()).Select(m => m.Key).Distinct().ToArray());
    }

    public class RecentSearchMethodsUserOptions : SearchMethodsUserOptions
    {
        public RecentSearchMethodsUserOptions(Database database) : base(database, UserOptionSetIds.RecentSearchMethodsUserOptions) { }
    }

    public class FavoriteSearchMethodsUserOptions : SearchMethodsUserOptions
    {
        public FavoriteSearchMethodsUserOptions(Database database) : base(database, UserOptionSetIds.FavoriteSearchMethodsUserOptions) { }
    }

    /// <summary>The default filter and sort a user keeps for favorites (per type) and for record trays.</summary>
    public class TraySortAndFilterUserOptions : TrimUserOptionSet
    {
        public TraySortAndFilterUserOptions(Database database) : base(database, UserOptionSetIds.TraySortAndFilterUserOptions) { }

        public void SetDefaultFavoriteFilters(BaseObjectTypes trimType, string filter) => SetOption("FavoriteFilter:" + trimType, filter);
        public string GetDefaultFavoriteFilters(BaseObjectTypes trimType) => GetOption<string>("FavoriteFilter:" + trimType);

        public void SetDefaultFavoritesSort(BaseObjectTypes trimType, string sort) => SetOption("FavoriteSort:" + trimType, sort);
        public string GetDefaultFavoritesSort(BaseObjectTypes trimType) => GetOption<string>("FavoriteSort:" + trimType);

        public void SetDefaultRecordFilters(TrayType trayType, string filter) => SetOption("RecordFilter:" + trayType, filter);
        public string GetDefaultRecordFilters(TrayType trayType) => GetOption<string>("RecordFilter:" + trayType);

        public void SetDefaultRecordSort(TrayType trayType, string sort) => SetOption("RecordSort:" + trayType, sort);
        public string GetDefaultRecordSort(TrayType trayType) => GetOption<string>("RecordSort:" + trayType);

        /// <summary>Take the service model's TrayType as the SDK's (same names and numbers).</summary>
        public void SetDefaultRecordFilters(System.Enum trayType, string filter) => SetDefaultRecordFilters(EnumBridge.To<TrayType>(trayType), filter);
        public void SetDefaultRecordSort(System.Enum trayType, string sort) => SetDefaultRecordSort(EnumBridge.To<TrayType>(trayType), sort);
    }

    /// <summary>The menu entries the web client's command bar shows, per object type.</summary>
    public class WebClientCommandBarUserOptions : TrimUserOptionSet
    {
        public WebClientCommandBarUserOptions(Database database) : base(database, UserOptionSetIds.WebClientCommandBarUserOptions) { }

        /// <summary>Keeps the menu's entries for the object's type and saves them.</summary>
        public void SetSelectedItems(MenuPopup menu, TrimObject trimObject)
        {
            var items = new MenuItem[menu.ItemCount];
            for (int i = 0; i < items.Length; i++)
                items[i] = menu.getItem(i);
            SetOption("CommandBar:" + trimObject.TrimType, items);
            Save();
        }

        /// <summary>The kept entries for the object's type; the type's object menu when none are kept.</summary>
        public MenuPopup GetSelectedItems(TrimObject trimObject)
        {
            var items = GetOption<MenuItem[]>("CommandBar:" + trimObject.TrimType);
            if (items == null)
                return MenuPopup.GetMenuForTrimObject(Database, trimObject.TrimType);
            var menu = MenuPopup.CreateCustomPopupMenu(Database, trimObject.TrimType, "CommandBar", new ObjectDef(trimObject.TrimType).Caption);
            foreach (var item in items)
                menu.AddItem(item);
            return menu;
        }
    }
}
