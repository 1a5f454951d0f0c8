using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Serialization;
using ServiceStack;
using ServiceStack.Text;
using ServiceStack.Text.Common;
using ServiceStack.Text.Jsv;

namespace IXVEVO.GARROLOR.ServiceModel
{
    /// <summary>A property value of a model object: the raw value (in the implementing type) and its display string.</summary>
    public interface ITrimProperty
    {
        string StringValue { get; set; }

        /// <summary>The text of a value that could not be read from the request, or null; the update refuses the value with it.</summary>
        string GetPassThroughError();
    }

    /// <summary>A property whose raw value is a plain .NET value.</summary>
    public interface ISimpleObjectProperty
    {
        object AsObject();
    }

    /// <summary>A value-typed property (numbers, booleans, enums) with its display string.</summary>
    [DataContract]
    public class TrimProperty<T> : ITrimProperty, ISimpleObjectProperty where T : struct
    {
        string _passThroughError;

        public TrimProperty() { }

        public TrimProperty(T value) { Value = value; }

        [DataMember]
        public T? Value { get; set; }

        [DataMember]
        public string StringValue { get; set; }

        public object AsObject()
        {
            return Value;
        }

        public string GetPassThroughError()
        {
            return _passThroughError;
        }

        public override string ToString()
        {
            return Value.HasValue ? Value.Value.ToString() : StringValue;
        }

        /// <summary>Reads the JSON of a request: the object form, or a bare value ("5", "Person", true).</summary>
        public static TrimProperty<T> ParseJson(string text)
        {
            var obj = PropertyText.ReadJson(text);
            return read(obj == null ? PropertyText.JsonString(text) : text, obj);
        }

        /// <summary>Reads the JSV of a request (a query string or form value): the object form, or a bare value.</summary>
        public static TrimProperty<T> ParseJsv(string text)
        {
            var obj = PropertyText.ReadJsv(text);
            return read(obj == null ? PropertyText.JsvString(text) : text, obj);
        }

        static TrimProperty<T> read(string text, JsonObject obj)
        {
            var prop = new TrimProperty<T>();
            string value = text;
            if (obj != null)
            {
                value = obj.Get("Value");
                prop.StringValue = obj.Get("StringValue");
            }
            value = PropertyText.Bare(value);
            if (string.IsNullOrEmpty(value) || value == "null")
                return prop;
            try
            {
                var type = typeof(T);
                if (type.IsEnum)
                    prop.Value = (T)Enum.Parse(type, value, true);
                else
                    prop.Value = (T)Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                // Kept for the update, which refuses the value with this text.
                prop._passThroughError = string.Format("'{0}' is not a valid {1}.", value, typeof(T).Name);
            }
            return prop;
        }

        public static implicit operator TrimProperty<T>(T value)
        {
            return new TrimProperty<T>(value);
        }

        /// <summary>The raw value, or T's default when there is none.</summary>
        public static implicit operator T(TrimProperty<T> prop)
        {
            return prop == null || !prop.Value.HasValue ? default(T) : prop.Value.Value;
        }
    }

    /// <summary>A text property with its display string.</summary>
    [DataContract]
    public class TrimStringProperty : ITrimProperty, ISimpleObjectProperty
    {
        public TrimStringProperty() { }

        public TrimStringProperty(string value) { Value = value; }

        [DataMember]
        public string Value { get; set; }

        [DataMember]
        public string StringValue { get; set; }

        public object AsObject()
        {
            return Value;
        }

        public string GetPassThroughError()
        {
            return null;
        }

        public override string ToString()
        {
            return Value ?? StringValue;
        }

        /// <summary>Reads the JSON of a request: the object form, or a bare text.</summary>
        public static TrimStringProperty ParseJson(string text)
        {
            var obj = PropertyText.ReadJson(text);
            return read(obj == null ? PropertyText.JsonString(text) : text, obj);
        }

        /// <summary>Reads the JSV of a request (a query string or form value): the object form, or a bare text.</summary>
        public static TrimStringProperty ParseJsv(string text)
        {
            var obj = PropertyText.ReadJsv(text);
            return read(obj == null ? PropertyText.JsvString(text) : text, obj);
        }

        static TrimStringProperty read(string text, JsonObject obj)
        {
            if (obj == null)
                return new TrimStringProperty(text);
            return new TrimStringProperty(obj.Get("Value")) { StringValue = obj.Get("StringValue") };
        }

        public static implicit operator TrimStringProperty(string value)
        {
            return new TrimStringProperty(value);
        }

        public static implicit operator string(TrimStringProperty prop)
        {
            return prop == null ? null : prop.Value;
        }
    }

    /// <summary>
    /// A date property. DateTime is in UTC; IsClear marks an empty date and IsTimeClear a date
    /// with no time; StringValue is the display string, or a date typed by the user.
    /// </summary>
    [DataContract]
    public class TrimDateTime : ITrimProperty
    {
        public TrimDateTime() { }

        [DataMember]
        public DateTime? DateTime { get; set; }

        [DataMember]
        public bool IsClear { get; set; }

        [DataMember]
        public bool IsTimeClear { get; set; }

        [DataMember]
        public string StringValue { get; set; }

        public string GetPassThroughError()
        {
            return null;
        }

        public override string ToString()
        {
            return DateTime.HasValue ? DateTime.Value.ToString("o", CultureInfo.InvariantCulture) : StringValue;
        }

        /// <summary>Reads the JSON of a request: the object form, or a bare date text.</summary>
        public static TrimDateTime ParseJson(string text)
        {
            var obj = PropertyText.ReadJson(text);
            return read(obj == null ? PropertyText.JsonString(text) : text, obj);
        }

        /// <summary>Reads the JSV of a request (a query string or form value): the object form, or a bare date text.</summary>
        public static TrimDateTime ParseJsv(string text)
        {
            var obj = PropertyText.ReadJsv(text);
            return read(obj == null ? PropertyText.JsvString(text) : text, obj);
        }

        /// <summary>
        /// A bare date text is kept as the typed string, which the update reads in the database's
        /// time zone; an empty one clears the date.
        /// </summary>
        static TrimDateTime read(string text, JsonObject obj)
        {
            if (obj == null)
            {
                var value = PropertyText.Bare(text);
                if (string.IsNullOrEmpty(value))
                    return new TrimDateTime { IsClear = true };
                return new TrimDateTime { StringValue = value };
            }
            var date = new TrimDateTime
            {
                StringValue = obj.Get("StringValue"),
                IsClear = PropertyText.Flag(obj.Get("IsClear")),
                IsTimeClear = PropertyText.Flag(obj.Get("IsTimeClear")),
            };
            var dateTime = PropertyText.Bare(obj.Get("DateTime"));
            if (!string.IsNullOrEmpty(dateTime))
                date.DateTime = DateTimeSerializer.ParseShortestXsdDateTime(dateTime);
            return date;
        }
    }

    /// <summary>Reads the text the serializers hand to the property types' ParseJson and ParseJsv.</summary>
    static class PropertyText
    {
        /// <summary>The keys of the object form, or null for a bare value.</summary>
        public static JsonObject ReadJson(string text)
        {
            return isObject(text) ? JsonObject.Parse(text) : null;
        }

        public static JsonObject ReadJsv(string text)
        {
            return isObject(text) ? JsvReader.GetParseFn(typeof(JsonObject))(text) as JsonObject : null;
        }

        /// <summary>A bare JSON value as text, with its escapes undone.</summary>
        public static string JsonString(string text)
        {
            return text == null ? null : ("\"" + text + "\"").FromJson<string>();
        }

        /// <summary>A bare JSV value as text, with its quoting undone.</summary>
        public static string JsvString(string text)
        {
            return text == null ? null : TypeSerializer.DeserializeFromString<string>(text);
        }

        static bool isObject(string text)
        {
            return text != null && text.TrimStart().StartsWith("{");
        }

        /// <summary>A bare value without surrounding white space or quotes.</summary>
        public static string Bare(string value)
        {
            return value == null ? null : value.Trim().Trim('"');
        }

        public static bool Flag(string value)
        {
            bool flag;
            return bool.TryParse(Bare(value), out flag) && flag;
        }
    }

    /// <summary>The user-defined field values of an object, by field search-clause name.</summary>
    public class FieldDictionary : Dictionary<string, ITrimProperty>
    {
        public FieldDictionary() : base(StringComparer.OrdinalIgnoreCase) { }
    }
}
