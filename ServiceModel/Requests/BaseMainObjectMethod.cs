using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

namespace IXVEVO.GARROLOR.ServiceModel
{
    /// <summary>
    /// The base of the action requests: names the object the action is for, and says which
    /// properties of that object the response returns.
    /// </summary>
    public class BaseMainObjectMethod : IMainObjectActionRequest, IMainObjectRequest
    {
        SDK.TrimObject _mainObject;

        /// <summary>The object type an action is for is the first part of its route, as in "/Record/{Id}/Checkout".</summary>
        public BaseMainObjectMethod()
        {
            var route = GetType().GetCustomAttributes(typeof(ServiceStack.RouteAttribute), true).Cast<ServiceStack.RouteAttribute>().FirstOrDefault();
            BaseObjectTypes trimType;
            if (route != null && Enum.TryParse(route.Path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries).First(), out trimType))
                TrimType = trimType;
        }

        public BaseObjectTypes TrimType { get; set; }

        public string Id { get; set; }

        /// <summary>Set when the action runs as part of an update of another object: that object's Uri.</summary>
        public string ParentId { get; set; }

        public BaseObjectTypes ParentTrimType { get; set; }

        /// <summary>Set when the action runs as part of an update: adds the action's warnings to the update's response.</summary>
        [IgnoreDataMember]
        public Action SetWarnings { get; set; }

        public List<string> Properties { get; set; }

        public List<string> PropertySets { get; set; }

        public List<string> DescendantProperties { get; set; }

        public PropertyType? PropertyValue { get; set; }

        public StringDisplayType? StringDisplayType { get; set; }

        public bool IncludePropertyDefs { get; set; }

        public Dictionary<string, string> CustomFieldParameters { get; set; }

        public void InitProperties()
        {
            if (Properties == null)
                Properties = new List<string>();
        }

        public void setMainObject(SDK.TrimObject mainObject)
        {
            _mainObject = mainObject;
        }

        public SDK.TrimObject getMainObject()
        {
            return _mainObject;
        }

        /// <summary>
        /// Puts this action back on the object that an update returns, on the object's property
        /// that holds an action of this type, so the action's own results come back with it.
        /// </summary>
        public virtual void UpdateResponseProperty(TrimObject result)
        {
            if (result == null)
                return;
            var prop = result.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(p => p.PropertyType == GetType() && p.CanWrite
                    && Attribute.IsDefined(p, typeof(MainActionRouteAttribute)));
            if (prop != null)
                prop.SetValue(result, this, null);
        }
    }

    /// <summary>The base of the requests that set or remove which user-defined field a record type uses.</summary>
    public class BaseUsesField : BaseMainObjectMethod
    {
        public FieldDefinitionRef UserField { get; set; }
    }

    /// <summary>
    /// The base of the requests that set or remove what a field definition is used for: an object
    /// type, else a location type, and also one given object.
    /// </summary>
    public class BaseIsUsedFor : BaseMainObjectMethod
    {
        public BaseObjectTypes IsUsedForObjectType { get; set; }

        public SDK.LocationType IsUsedForLocationType { get; set; }

        public TrimMainObjectRef IsUsedForObject { get; set; }
    }
}
