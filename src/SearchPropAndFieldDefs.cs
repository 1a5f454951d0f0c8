/*
 * Collects property and field names per object type in case-insensitive sets, so repeated or
 * differently cased names are kept once, and fetches their definitions from the database for each
 * collected type.
 */
using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.ServiceModel;
using System;
using System.Collections.Generic;
using System.Linq;
using Database = IXVEVO.GARROLOR.SDK.Database;

namespace IXVEVO.GARROLOR.Service
{
    public class SearchPropAndFieldDefs
    {
        public Dictionary<IXVEVO.GARROLOR.ServiceModel.BaseObjectTypes, HashSet<String>> PropertiesAndFields { get; private set; }

        public SearchPropAndFieldDefs() {
            PropertiesAndFields = new Dictionary<IXVEVO.GARROLOR.ServiceModel.BaseObjectTypes, HashSet<string>>();
        }

        /// <summary>
        /// Creates the type's set on first use; names already in the set are ignored.
        /// </summary>
        public void addProperty(IXVEVO.GARROLOR.ServiceModel.BaseObjectTypes trimType, IEnumerable<String> propNames) {

            if (!PropertiesAndFields.ContainsKey(trimType)) {
                PropertiesAndFields.Add(trimType, new HashSet<string>(StringComparer.InvariantCultureIgnoreCase));
            }

            foreach (var prop in propNames) {
                PropertiesAndFields[trimType].Add(prop);
            }

        }

        /// <summary>
        /// Runs one definition fetch per collected type and keys each result by that type; an empty
        /// collection gives an empty result.
        /// </summary>
        public PropertiesDictionary getPropertiesAndFields(Database database) {

            var results = new PropertiesDictionary();

            PropertyOrFieldDefFetch pdf = new PropertyOrFieldDefFetch(database);

            foreach (var tt in this.PropertiesAndFields.Keys) {
                results.Add(tt, pdf.Fetch(new PropertyOrFieldDefDetails {
                    TrimType = tt,
                    GetProperties = this.PropertiesAndFields[tt].ToArray<string>()
                }).PropertiesAndFields);
            }

            return results;
        }

        /// <summary>
        /// Adds every name from the other list under the same types, leaving the other list
        /// unchanged.
        /// </summary>
        public void Merge(SearchPropAndFieldDefs propList)
        {
            foreach(var pp in propList.PropertiesAndFields)
            {
                addProperty(pp.Key, pp.Value);
            }
        }
    }
}
