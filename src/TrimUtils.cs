/*
 * Turns the string sent for a reference property into a TrimMainObjectRef subtype. A bare number
 * becomes the Uri, text without a brace becomes FindBy, and a JSON or JSV object has its fields
 * copied onto the result. isJsonNotJsv and jsvJsonParse pick the parser, and ValueFromJsonOrJsv
 * reads one key through them.
 */
using IXVEVO.GARROLOR.ServiceModel;
using ServiceStack;
using ServiceStack.Configuration;
using ServiceStack.Text;
using ServiceStack.Text.Jsv;
using System;
using System.Net.Mail;
using System.Web;
using IXVEVO.GARROLOR.SDK;
using Attachment = System.Net.Mail.Attachment;
using System.Linq;

namespace IXVEVO.GARROLOR.Service
{
    public static class TrimUtils
    {
        public const string DEFAULT_Q_KEY = "_____q______";

        static TrimUtils()
        {
            CommonProperties = new[] { "Uri", "Delete", "FromFileName" };
        }

        public static string[] CommonProperties { get; private set; }




        /// <summary>
        /// Whichever of a double quote or a colon comes first decides: {"Remove":true} meets the
        /// quote first and counts as JSON, while {Remove:true} meets the colon first and counts as
        /// JSV. Text with neither character counts as JSV.
        /// </summary>
        static bool isJsonNotJsv(string json)
        {
            foreach (var ch in json)
                if (ch == '"')
                    return true;
                else if (ch == ':')
                    return false;
            return false;
        }

        static JsonObject jsvJsonParse(string json)
        {
            if (isJsonNotJsv(json))
                return JsonObject.Parse(json);
            // JSV text that does not start with a brace yields null and is not parsed.
            return json.StartsWith("{") ? JsvReader.GetParseFn(typeof(JsonObject))(json) as JsonObject : null;
        }


        static string ValueFromJsonOrJsv(string r, string key = "Value")
        {
            var jobj = jsvJsonParse(r);
            return jobj == null ? null : jobj[key];
        }

        internal static void LoadLicense()
        {
            ServiceStack.Licensing.RegisterLicense("YOUR_SERVICESTACK_LICENSE_KEY");
        }

        public static T ToTrimMainObjectProperty<T>(string r) where T : TrimMainObjectRef, new()
        {
            // Null input gives an empty reference rather than null, so this method never returns
            // null.
            if (r == null)
                return new T();

            long uri = 0;
            T rval = new T();
            // was a URI directly passed into this property.
            if (Int64.TryParse(r, out uri))
            {
                rval.Uri = uri;
            }
            else if (!r.Contains("{"))
            {
                // Text without a brace is read as a JSON string and used as the search value.
                rval.FindBy = r.FromJson<string>();
            }
            else
            {
                try
                {
                    TrimMainObjectRef tobj = r.FromJson<TrimMainObjectRef>();
                    // When JSON parsing found neither a Uri nor a FindBy, the text is retried as
                    // JSV. A JSV failure is ignored and the JSON result is kept.
                    if (tobj.Uri == 0 && string.IsNullOrEmpty(tobj.FindBy))
                    {
                        try
                        {
                            tobj = r.FromJsv<TrimMainObjectRef>();
                        }
                        catch {
                        }
                    }
                    rval.Uri = tobj.Uri;
                    rval.FindBy = tobj.FindBy;

                    // Fields specific to a subtype come from a separate JSON parse of the input,
                    // not from tobj.
                    if (rval is RecordRef)
                    {
                        RecordRef robj = r.FromJson<RecordRef>();
                        ((RecordRef)(object)rval).Number = robj.Number;
                    }

                    if (rval is LocationRef)
                    {
                        LocationRef lr = r.FromJson<LocationRef>();
                        (rval as LocationRef).SortName = lr.SortName;
                        (rval as LocationRef).IdNumber = lr.IdNumber;
                        (rval as LocationRef).EmailAddress = lr.EmailAddress;
                        (rval as LocationRef).Surname = lr.Surname;
                        (rval as LocationRef).GivenNames = lr.GivenNames;
                        (rval as LocationRef).Initials = lr.Initials;
                        (rval as LocationRef).DateOfBirth = lr.DateOfBirth;
                    }
                    if (rval is IRemoveAble)
                    {
                        // Remove is read through ValueFromJsonOrJsv, so either format works.
                        // XmlConvert.ToBoolean accepts true, false, 1 or 0; any other text throws
                        // into the outer catch, and the fields already copied stay set.
                        var bvalue = ValueFromJsonOrJsv(r, "Remove");
                        if (string.IsNullOrEmpty(bvalue) == false)
                            (rval as IRemoveAble).Remove = System.Xml.XmlConvert.ToBoolean(bvalue);
                    }
                }
                catch
                {
  
                }
            }
            return rval;
        }
    }
}
