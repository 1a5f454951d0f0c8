// Stand-in for the ServiceStack framework (only ServiceStack.Text is served): written from its callers; JSON and JSV go through ServiceStack.Text.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using ServiceStack.Text;
using ServiceStack.Web;

namespace ServiceStack.Host
{
    /// <summary>Makes the request DTO of a request.</summary>
    static class RequestBinder
    {
        /// <summary>
        /// The DTO from a JSON (or JSV) body, or a new one; then its properties set from the query
        /// string, the form data and the route's {Name} parts, each overriding the one before.
        /// Names match a property's name or its DataMember name, ignoring case; unknown names are
        /// skipped.
        /// </summary>
        public static object CreateRequest(Type requestType, IRequest req, Dictionary<string, string> pathValues)
        {
            object dto = null;
            var contentType = req.ContentType ?? "";
            if (!contentType.MatchesContentType(MimeTypes.FormUrlEncoded) && !contentType.MatchesContentType(MimeTypes.MultiPartFormData))
            {
                var body = req.GetRawBody();
                if (!string.IsNullOrWhiteSpace(body))
                {
                    if (contentType.IndexOf("json", StringComparison.OrdinalIgnoreCase) >= 0
                        || (contentType.Length == 0 && body.TrimStart().StartsWith("{")))
                        dto = JsonSerializer.DeserializeFromString(body, requestType);
                    else if (contentType.IndexOf("jsv", StringComparison.OrdinalIgnoreCase) >= 0)
                        dto = TypeSerializer.DeserializeFromString(body, requestType);
                }
            }
            if (dto == null) dto = Activator.CreateInstance(requestType);

            var properties = GetProperties(requestType);
            Populate(dto, properties, req.QueryString);
            Populate(dto, properties, req.FormData);
            if (pathValues != null)
            {
                foreach (var pair in pathValues)
                    SetProperty(dto, properties, pair.Key, pair.Value);
            }
            return dto;
        }

        static Dictionary<string, PropertyInfo> GetProperties(Type type)
        {
            var properties = new Dictionary<string, PropertyInfo>(StringComparer.OrdinalIgnoreCase);
            var settable = type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.GetSetMethod() != null && p.GetIndexParameters().Length == 0).ToList();
            foreach (var property in settable)
            {
                if (!properties.ContainsKey(property.Name)) properties[property.Name] = property;
            }
            foreach (var property in settable)
            {
                var dataMember = property.GetCustomAttributes(typeof(DataMemberAttribute), true).FirstOrDefault() as DataMemberAttribute;
                if (dataMember != null && !string.IsNullOrEmpty(dataMember.Name) && !properties.ContainsKey(dataMember.Name))
                    properties[dataMember.Name] = property;
            }
            return properties;
        }

        static void Populate(object dto, Dictionary<string, PropertyInfo> properties, INameValueCollection values)
        {
            if (values?.AllKeys == null) return;
            foreach (var key in values.AllKeys)
            {
                if (key != null) SetProperty(dto, properties, key, values[key]);
            }
        }

        static void SetProperty(object dto, Dictionary<string, PropertyInfo> properties, string name, string value)
        {
            PropertyInfo property;
            if (value == null || !properties.TryGetValue(name, out property)) return;
            property.SetValue(dto, ConvertValue(value, property.PropertyType, name));
        }

        /// <summary>
        /// The text as the type: strings as they are; enums by name or number, ignoring case; an
        /// empty text gives null for a nullable type; JSON for a text starting with { or [ that holds
        /// a quote; otherwise JSV (numbers, dates, bools, lists like "a,b", objects like "{A:1}").
        /// A text that cannot be read throws an ArgumentException (400).
        /// </summary>
        internal static object ConvertValue(string value, Type type, string name)
        {
            try
            {
                if (type == typeof(string) || type == typeof(object)) return value;
                var underlying = Nullable.GetUnderlyingType(type);
                if (underlying != null)
                {
                    if (string.IsNullOrWhiteSpace(value)) return null;
                    type = underlying;
                }
                if (type.IsEnum) return Enum.Parse(type, value.Trim(), true);
                var trimmed = value.TrimStart();
                if ((trimmed.StartsWith("{") || trimmed.StartsWith("[")) && trimmed.Contains("\""))
                    return JsonSerializer.DeserializeFromString(value, type);
                return TypeSerializer.DeserializeFromString(value, type);
            }
            catch (Exception ex)
            {
                throw new ArgumentException(string.Format("Unable to read '{0}' from \"{1}\" as {2}: {3}", name, value, type.Name, ex.Message), name, ex);
            }
        }
    }
}
