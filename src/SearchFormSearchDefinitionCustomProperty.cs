/*
 * Converts between a search form's stored XML definition and the MultiFieldSearchForm model,
 * exposed as DefinitionForm on SearchForm objects and on the Database. Reading parses the Form
 * element's pages and turns each SearchId or Field entry into a SearchPageItem. Each item carries
 * its format, clause name, enum or lookup values and object type. Writing turns the model's pages
 * and items back into Form, Page and SearchIdOrFieldList elements and stores the result as the
 * form's Definition. For a Database, the default record search form is read with Record as the
 * object type.
 */
using System;
using System.Xml.Linq;
using System.Collections.Generic;

using IXVEVO.GARROLOR.SDK;
using IXVEVO.GARROLOR.ServiceModel;
using ServiceStack;
using BaseObjectTypes = IXVEVO.GARROLOR.SDK.BaseObjectTypes;
using Database = IXVEVO.GARROLOR.SDK.Database;
using Enum = System.Enum;
using SearchForm = IXVEVO.GARROLOR.SDK.SearchForm;
using FieldDefinition = IXVEVO.GARROLOR.SDK.FieldDefinition;
using SearchClauseDef = IXVEVO.GARROLOR.SDK.SearchClauseDef;
using SearchClauseIds = IXVEVO.GARROLOR.SDK.SearchClauseIds;
using PropertyOrFieldFormat = IXVEVO.GARROLOR.SDK.PropertyOrFieldFormat;



namespace IXVEVO.GARROLOR.Service
{
	public class SearchFormSearchDefinitionCustomProperty : BaseCustomProperty
	{
		/// <summary>
		/// Reads each child of SearchIdOrFieldList in order. For a SearchId element, the Id is a
		/// search clause id described through SearchClauseDef. For any other element, the Id is a
		/// field uri looked up in the database. The Caption attribute is always kept from the XML.
		/// A field uri that finds nothing still yields an item, with only its Caption set.
		/// </summary>
		private static SearchPageItem[] makePageItems(XElement pageElement, BaseObjectTypes trimType, Database database)
		{
			var result = new List<SearchPageItem>();
			foreach (var x in pageElement.Element("SearchIdOrFieldList").Elements())
			{
				SearchPageItem item = new SearchPageItem() { Caption = x.Attribute("Caption").Value };
				long id = Convert.ToInt64(x.Attribute("Id").Value);
				if (x.Name == "SearchId")
				{
					SearchClauseDef searchDef = new SearchClauseDef((SearchClauseIds)(id), database);
					item.Type = "Property";
					item.Id = searchDef.Id.ToString();
					item.Format = searchDef.ParameterFormat;
					item.ClauseName = searchDef.Name;
					// Only enumerated clauses get EnumName and EnumItems; other formats leave both
					// unset.
					if (item.Format == PropertyOrFieldFormat.Enumerated)
					{
						item.EnumName = (ServiceModel.AllEnumerations)searchDef.GetEnumTypeParameter();
						item.EnumItems = item.EnumName.GetFormEnumItems(database, null);
					}
					item.ObjectType = (IXVEVO.GARROLOR.ServiceModel.BaseObjectTypes)searchDef.GetObjectTypeParameter(trimType);
				}
				else
				{
					FieldDefinition field = database.FindTrimObjectByUri(BaseObjectTypes.FieldDefinition, id) as FieldDefinition;
					if (field != null)
					{
						item.Type = "Field";
						item.Id = id.ToString();
						item.Format = field.Format;
						item.ClauseName = field.SearchClauseName;
						// Lookup values and the lookup set uri are filled only when the field has
						// a lookup set.
						if (field.LookupSet != null)
						{
							item.LookupValues = field.LookupSet.ItemsAsArray();
							item.LookupSetUri = field.LookupSet.Uri;
						}

						item.ObjectType = (IXVEVO.GARROLOR.ServiceModel.BaseObjectTypes)field.ObjectType;
					}
				}
				result.Add(item);
			}


			return result.ToArray();
		}

		private XAttribute getCaptionAttribute(IXVEVO.GARROLOR.ServiceModel.SearchPage page)
		{
			return new XAttribute("Caption", page.Caption);
		}

		/// <summary>
		/// Builds a Form element whose Type attribute is the numeric object type, with one Page for
		/// each model page and that page's items under SearchIdOrFieldList. Property items write
		/// the clause id as an integer, and field items write the Id as given. Item captions come
		/// from the database definitions rather than the model items, while page captions come from
		/// the model.
		/// </summary>
		private string searchFormToXml(MultiFieldSearchForm searchForm, BaseObjectTypes trimType, Database database)
		{
			XElement xmlForm = new XElement("Form",
				new XAttribute("Type", ((int)trimType).ToString()));

			foreach (var page in searchForm.Pages)
			{
				XElement xmlPage = new XElement("SearchIdOrFieldList");
				foreach (var item in page.PageItems)
				{
					// Any type other than "Property" is treated as a field and looked up by its
					// Id. An item without an Id, read for a field that no longer exists, is left
					// out.
					if (item.Type == "Property")
					{
						// item.Id holds a SearchClauseIds name, as makePageItems writes it with
						// searchDef.Id.ToString(), and Enum.Parse turns that name back into the
						// enum value.
						SearchClauseIds id = (SearchClauseIds)Enum.Parse(typeof(SearchClauseIds), item.Id);
						SearchClauseDef searchDef = new SearchClauseDef(id, database);
						xmlPage.Add(new XElement("SearchId",
							new XAttribute("Id", ((int)id).ToString()),
							new XAttribute("Caption", searchDef.Caption)));

					}
					else if (item.Id != null)
					{
						// The Id read from a form is the field's Uri; other text is search text.
						var fieldRef = new FieldDefinitionRef();
						fieldRef.ParseTrimId(item.Id);
						FieldDefinition fieldDef = fieldRef.FindTrimObject(database) as FieldDefinition;
						xmlPage.Add(new XElement("Field",
							new XAttribute("Id", item.Id),
							new XAttribute("Caption", fieldDef.Caption)));
					}
				}
				xmlForm.Add(new XElement("Page",
					getCaptionAttribute(page),
					xmlPage
					));
			}

			var returnVal = new XDocument();
			returnVal.Add(xmlForm);
			return returnVal.ToString();
		}

		/// <summary>
		/// Update the property with the supplied value
		/// </summary>
		/// <param name="tmo">The object to update - may be null</param>
		/// <param name="val">The value to set</param>
		/// <param name="request">The request data - use for any additional data for changed properties</param>
		public override void updateProperty(IXVEVO.GARROLOR.SDK.TrimObject tmo, object val, IXVEVO.GARROLOR.ServiceModel.PropertySet request)
		{
			// Objects other than a SearchForm are left unchanged, including the Database that
			// GetProperty also serves.
			SearchForm form = tmo as SearchForm;
			if (form != null)
			{
				// The object's database is the request's, so it is left open.
				var db = tmo.Database;
				form.Definition = searchFormToXml((MultiFieldSearchForm)val, form.ObjectType, db);
			}
		}

		/// <summary>
		/// Reads pages in document order under Form, and each page needs a Caption attribute.
		/// database and objectType are passed on to makePageItems for the clause and field lookups.
		/// </summary>
		internal static MultiFieldSearchForm MakeForm(string xml, Database database, BaseObjectTypes objectType)
		{
			System.Xml.Linq.XDocument doc = XDocument.Parse(xml);

			List<SearchPage> pages = new List<SearchPage>();
			foreach (var p in doc.Element("Form").Elements("Page"))
			{

				SearchPage page = new SearchPage { Caption = p.Attribute("Caption").Value };
				page.PageItems = makePageItems(p, objectType, database);
				pages.Add(page);
			}

			return new MultiFieldSearchForm { Pages = pages.ToArray() };
		}

		 public override object GetProperty(IXVEVO.GARROLOR.SDK.TrimObject tmo, Database database, IMainObjectRequest request)
		 {
			// IsUsedFor does not read propName, so passing null is enough for this check.
			if (!this.IsUsedFor(tmo, null))
			{
				throw new System.ApplicationException("Ïncorrect object type.");
			}
			if (tmo is Database)
			{
				// For a Database, the default record search form XML is used, with Record as the
				// type and the Database itself as the lookup source.
				return MakeForm((tmo as Database).GetDefaultRecordSearchForm(), tmo as Database, BaseObjectTypes.Record);
			}
			SearchForm form = tmo as SearchForm;
			return MakeForm(form.Definition, database, form.ObjectType);
		 }

		public override string PropertyName
		{
			get { return "DefinitionForm"; }
		}

		public override bool IsUsedFor(IXVEVO.GARROLOR.SDK.TrimObject tmo, string propName)
		{
			 return tmo is SearchForm || tmo is Database;
		}

		public override bool ReadOnly
		{
			get
			{
				return false;
			}
		}
	}
}
