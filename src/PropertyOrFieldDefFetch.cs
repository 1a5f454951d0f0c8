using System.Collections.Generic;
using System.Linq;
using IXVEVO.GARROLOR.ServiceModel;
using IXVEVO.GARROLOR.Web.Configuration;

namespace IXVEVO.GARROLOR.Service
{
    /// <summary>
    /// Looks up the definitions of an object type's properties and fields: the ones named, or the
    /// ones a data grid shows for the type (or for one object of it).
    /// </summary>
    public class PropertyOrFieldDefFetch
    {
        readonly SDK.Database _database;

        public PropertyOrFieldDefFetch(SDK.Database database)
        {
            _database = database;
        }

        public PropertyOrFieldDefDetailsResponse Fetch(PropertyOrFieldDefDetails request)
        {
            var trimType = (SDK.BaseObjectTypes)request.TrimType;
            IEnumerable<SDK.PropertyOrFieldDef> defs;
            if (request.GetProperties != null && request.GetProperties.Length > 0)
            {
                // Names that are neither a property nor a field of the type are left out.
                defs = request.GetProperties
                    .Select(name => new ServiceModel.PropertyOrFieldDef { Id = name }.ToSDK(trimType, _database))
                    .Where(def => def != null);
            }
            else
            {
                var forObject = request.ForObject > 0 ? _database.FindTrimObjectByUri(trimType, request.ForObject) : null;
                defs = forObject != null
                    ? SDK.PropertyOrFieldDef.GetDataGridVisiblePropertiesOrFields(forObject)
                    : SDK.PropertyOrFieldDef.GetDataGridVisiblePropertiesOrFields(_database, trimType);
            }
            return new PropertyOrFieldDefDetailsResponse
            {
                PropertiesAndFields = new PropertyOrFieldDefList(defs.Select(toModel))
            };
        }

        /// <summary>
        /// Keeps the properties and fields a client has chosen as the grid columns of the type and
        /// returns their full definitions.
        /// </summary>
        public PropertyOrFieldDefDetailsResponse Update(PropertyOrFieldDefUpdate request)
        {
            var trimType = (SDK.BaseObjectTypes)request.TrimType;
            SDK.PropertyOrFieldDef.SetDataGridVisiblePropertiesOrFields(_database, trimType, new SDK.PropertyOrFieldDefList(
                (request.PropertiesAndFields ?? new PropertyOrFieldDefList()).Select(def => def.ToSDK(trimType, _database)).Where(def => def != null)));
            return Fetch(new PropertyOrFieldDefDetails { TrimType = request.TrimType });
        }

        static ServiceModel.PropertyOrFieldDef toModel(SDK.PropertyOrFieldDef def)
        {
            return new ServiceModel.PropertyOrFieldDef
            {
                // Fields carry the configured prefix, which ToSDK strips again.
                Id = def.IsAProperty ? def.PropertyId.ToString() : ServiceDefaults.Instance.FieldPrefix + def.Name,
                Caption = def.Caption,
                Format = (ServiceModel.PropertyOrFieldFormat)(int)def.PFFormat,
                ObjectType = (ServiceModel.BaseObjectTypes)def.ObjectType
            };
        }
    }
}
