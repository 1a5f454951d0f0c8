/*
 * Collects flat key, property and value triples into a list of JSON objects indexed by item
 * number. Each object is then deserialized into a child of type C and appended to a list property
 * on a main object, which is found by reflection under CollectionName. Callers call
 * ParseChildProperty for each field first and SetChildObjects afterwards, and interimObject
 * carries the data between the two calls.
 */
using IXVEVO.GARROLOR.ServiceModel;
using IXVEVO.GARROLOR.UI;
using ServiceStack;
using ServiceStack.Text;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;

namespace IXVEVO.GARROLOR.Service
{
    public abstract class ChildObjectComposer<C> : IChildObjectComposer where C : TrimChildObject,new()
    {
        protected JsonArrayObjects interimObject = new JsonArrayObjects();

        public abstract string CollectionName { get; }

        public void ParseChildProperty(string key, string propName, string val)
        {
            // The item number is the last number in the key (as in "Items[12]" or "Items.12").
            int curItemNo = int.Parse(Regex.Match(key, @"(\d+)\D*$").Groups[1].Value);
            // Pads with empty objects until the index exists, so key "Items[2]" on an empty list
            // adds three objects (0 to 2), and skipped numbers stay as empty children.
            while (interimObject.Count < curItemNo + 1)
            {
                interimObject.Add(new JsonObject());
            }
            // Any name ending in a common property name is cut to that name, and a later match in
            // the list overrides an earlier one.
            foreach (string n in TrimUtils.CommonProperties)
                if (propName.EndsWith(n))
                    propName = n;
            interimObject[curItemNo][propName] = val;
        }

        public void SetChildObjects<T>(T mainObject) where T : TrimMainObject,new()
        {
            // put the collection objects into the main object
            if (interimObject.Count > 0)
            {
                // Get current collection
                List<C> outputCollection = mainObject.GetType().GetProperty(CollectionName).GetValue(mainObject) as List<C>;
                // A null property gets a fresh list, which reaches the main object only through
                // the SetValue below.
                if (outputCollection == null)
                {
                    outputCollection = new List<C>();
                }
                // Children are appended in index order after any items already present.
                foreach (JsonObject itemObject in interimObject)
                {
                    outputCollection.Add(JsonSerializer.DeserializeFromString<C>(itemObject.ToJson()));
                }
                mainObject.GetType().GetProperty(CollectionName).SetValue(mainObject, outputCollection);
            }
        }
    }
}
