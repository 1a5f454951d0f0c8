// Stand-in for the records-management SDK and its server: plain and in memory, written from its callers.
using System;
using System.Linq;
using System.Xml.Linq;

namespace IXVEVO.GARROLOR.SDK
{
    public partial class Database
    {
        /// <summary>Whether a Database may be used from several threads; kept, the stand-in is not thread-bound.</summary>
        public static bool AllowAccessFromMultipleThreads { get; set; }

        /// <summary>The address of the client the connection is made for.</summary>
        public string ClientIPAddress { get; set; }

        /// <summary>No module of the records server is licensed here.</summary>
        public bool IsModuleLicensed(LicenseTypes module) => false;

        /// <summary>No product feature is licensed here.</summary>
        public bool IsProductFeatureLicensed(ProductFeatures feature) => false;

        static string featureKey(ProductFeatures feature) => "ProductFeatureActivated:" + feature;

        /// <summary>Whether the feature is switched on for this database (off until switched on).</summary>
        public bool IsProductFeatureActivated(ProductFeatures feature)
        {
            object value;
            lock (Store.Settings)
                return Store.Settings.TryGetValue(featureKey(feature), out value) && value is bool && (bool)value;
        }

        /// <summary>Switches the feature on or off for every connection to this database.</summary>
        public void SetProductFeatureActivated(ProductFeatures feature, bool activated)
        {
            lock (Store.Settings)
                Store.Settings[featureKey(feature)] = activated;
        }

        /// <summary>The name of the server's time zone.</summary>
        public string GetTimezoneString() => TimeZoneInfo.Local.DisplayName;

        /// <summary>Objects are read from the store on every lookup, so there is no cache to refresh.</summary>
        public void RefreshCache(BaseObjectTypes trimType, long uri) { }

        /// <summary>Objects are read from the store on every lookup, so a looked-up object is always current.</summary>
        public void EnsureCachedItemIsCurrent(BaseObjectTypes trimType, TrimURI uri) { }

        /// <summary>
        /// The definition of the type's search form: the Definition of the first stored search form
        /// for the type, else one page with the type's search clauses and fields:
        /// &lt;Form Type="n"&gt;&lt;Page Caption=".."&gt;&lt;SearchIdOrFieldList&gt;&lt;SearchId Id="n" Caption=".."/&gt;&lt;Field Id="uri" Caption=".."/&gt;...
        /// </summary>
        public string GetDefaultSearchForm(BaseObjectTypes trimType)
        {
            foreach (var form in Store.All(BaseObjectTypes.SearchForm, this))
            {
                var type = form.GetType().GetProperty("ObjectType")?.GetValue(form, null);
                var definition = form.GetType().GetProperty("Definition")?.GetValue(form, null) as string;
                if (type is BaseObjectTypes && (BaseObjectTypes)type == trimType && !string.IsNullOrWhiteSpace(definition))
                    return definition;
            }
            var list = new XElement("SearchIdOrFieldList");
            foreach (var id in SearchClauseDef.GetAllSearchClauseIds(trimType, this).Where(id => id != SearchClauseIds.All))
                list.Add(new XElement("SearchId", new XAttribute("Id", ((int)id).ToString()), new XAttribute("Caption", new SearchClauseDef(id, this).Caption)));
            foreach (var field in FieldDefinition.AllFor(this, trimType))
                list.Add(new XElement("Field", new XAttribute("Id", field.Uri.Value.ToString()), new XAttribute("Caption", field.Caption)));
            return new XDocument(new XElement("Form", new XAttribute("Type", ((int)trimType).ToString()),
                new XElement("Page", new XAttribute("Caption", new ObjectDef(trimType).Caption), list))).ToString();
        }

        public string GetDefaultRecordSearchForm() => GetDefaultSearchForm(BaseObjectTypes.Record);

        /// <summary>Takes the service model's FavoriteType as the SDK's (same names and numbers).</summary>
        public UserLabel GetFavoritesLabel(System.Enum favoriteType) => GetFavoritesLabel(EnumBridge.To<FavoriteType>(favoriteType));

        /// <summary>
        /// The current user's favorites label of the type ("Favorites", or "Favorites (type)"),
        /// made and stored the first time it is asked for.
        /// </summary>
        public UserLabel GetFavoritesLabel(FavoriteType favoriteType)
        {
            var name = favoriteType == FavoriteType.Default ? "Favorites" : "Favorites (" + PropertyCatalog.caption(favoriteType.ToString()) + ")";
            var user = CurrentUser;
            var label = Store.All(BaseObjectTypes.UserLabel, this).Cast<UserLabel>().FirstOrDefault(l =>
                l.IsFavorites && l.Name == name && l.Owner != null && user != null && l.Owner.Uri.Value == user.Uri.Value);
            if (label == null)
            {
                label = new UserLabel(this) { Name = name, IsFavorites = true };
                label.Save();
            }
            return label;
        }
    }
}
