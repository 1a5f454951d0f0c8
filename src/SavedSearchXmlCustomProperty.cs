/*
 * Exposes a saved search's definition as the SearchDefinition property on SavedSearch objects.
 * GetProperty turns the saved search into a search stack model and pairs it with definitions of
 * the columns the search shows. getSearchResultsProperties reads those column names from the
 * search XML, and PropertyOrFieldDefFetch returns their details. When the XML names no columns,
 * the default set for the object type is fetched instead.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.Service.ModelToSDKconvert;
using IXVEVO.GARROLOR.ServiceModel;
using ServiceStack;
using FieldDefinition = IXVEVO.GARROLOR.SDK.FieldDefinition;
using PropertyIds = IXVEVO.GARROLOR.SDK.PropertyIds;
using SavedSearch = IXVEVO.GARROLOR.SDK.SavedSearch;
using TrimMainObjectSearch = IXVEVO.GARROLOR.SDK.TrimMainObjectSearch;
using TrimSearchStack = IXVEVO.GARROLOR.SDK.TrimSearchStack;

namespace IXVEVO.GARROLOR.Service
{
   public class SavedSearchXmlCustomProperty : BaseCustomProperty
   {
      public override string PropertyName
      {
         get
         {
            return "SearchDefinition";
         }
      }

      public override bool IsUsedFor(IXVEVO.GARROLOR.SDK.TrimObject tmo, string propName)
      {
         return tmo is SavedSearch;
      }

      /// <summary>
      /// Reads TrimSearch/SearchXMLResultsNode/PropertyOrFieldList from the search XML, in document
      /// order. For a Field element, the Id is loaded as a FieldDefinition and that field's service
      /// name is added. For any other element, the Id is cast to PropertyIds and the enum name is
      /// added. With no results node, the array is empty.
      /// </summary>
      public static string[] getSearchResultsProperties(IXVEVO.GARROLOR.SDK.Database database, string searchXML)
      {
         List<string> results = new List<string>();
         XDocument searchDoc = XDocument.Parse(searchXML);
         XElement resultsNode = searchDoc.Element("TrimSearch").Element("SearchXMLResultsNode");
         if (resultsNode != null)
         {
            var fields = resultsNode.Element("PropertyOrFieldList");
            foreach (XNode node in fields.Nodes())
            {
               XElement element = node as XElement;
               if (element.Name == "Field")
               {
                  FieldDefinition field = new FieldDefinition(database, Convert.ToInt64(element.Attribute("Id").Value));
                  results.Add(field.GetServiceName());
               }
               else
               {
                  results.Add(((PropertyIds)Convert.ToInt32(element.Attribute("Id").Value)).ToString());
               }
            }
         }
         return results.ToArray();
      }

      public override object GetProperty(IXVEVO.GARROLOR.SDK.TrimObject tmo, IXVEVO.GARROLOR.SDK.Database database, IMainObjectRequest request)
      {
         TrimMainObjectSearch search = (tmo as SavedSearch).GetSearch();
         TrimSearchStack resultStack = search.GetSearchAsStack();

         PropertyOrFieldDefFetch serv = new PropertyOrFieldDefFetch(database);
         PropertyOrFieldDefDetailsResponse resp;

         // An empty array means the XML names no columns, so the else branch asks for the type's
         // default properties.
         string[] searchResultsProperties = getSearchResultsProperties(database, search.SearchAsXML);
         if (searchResultsProperties.Length > 0)
         {
            resp = serv.Fetch(new PropertyOrFieldDefDetails { TrimType = (IXVEVO.GARROLOR.ServiceModel.BaseObjectTypes)search.TrimType, GetProperties = searchResultsProperties });
         }
         else
         {
            resp = serv.Fetch(new PropertyOrFieldDefDetails { TrimType = (IXVEVO.GARROLOR.ServiceModel.BaseObjectTypes)search.TrimType, Get = PropertyOrFieldDefType.Default });
         }

         // The search stack and the column definitions both describe the object type taken from
         // search.TrimType.
         return new TrimSearchDefinition { SearchStack = resultStack.ToModel(), SearchResultsProperties = resp.PropertiesAndFields.ToArray() };
      }
   }
}
