// Stand-in for the ServiceStack framework (only ServiceStack.Text is served): written from its callers; JSON and JSV go through ServiceStack.Text.
using System;
using System.Collections.Generic;
using ServiceStack.Web;

namespace ServiceStack
{
    /// <summary>A request DTO whose service answers with a T.</summary>
    public interface IReturn<T> { }

    /// <summary>A route of a request DTO: a path with literal and {Name} parts (a last {Name*} takes
    /// the rest of the path) and the verbs it takes (comma separated; none means every verb).</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class RouteAttribute : Attribute
    {
        public RouteAttribute(string path) : this(path, null) { }
        public RouteAttribute(string path, string verbs) { Path = path; Verbs = verbs; }
        public string Path { get; set; }
        public string Verbs { get; set; }
    }

    /// <summary>Describes a DTO, service or property.</summary>
    public class ApiAttribute : Attribute
    {
        public ApiAttribute() { }
        public ApiAttribute(string description) { Description = description; }
        public string Description { get; set; }
    }

    /// <summary>
    /// Lets the client choose the view and template of an HTML response: the request's "View" and
    /// "Template" parameters are copied into its Items.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, Inherited = true)]
    public class ClientCanSwapTemplatesAttribute : Attribute, IHasRequestFilter
    {
        public int Priority { get; set; }

        public void RequestFilter(IRequest req, IResponse res, object requestDto)
        {
            foreach (var name in new[] { "View", "Template" })
            {
                var value = req.GetParam(name);
                if (!string.IsNullOrEmpty(value)) req.Items[name] = value;
            }
        }

        public IHasRequestFilter Copy()
        {
            return (IHasRequestFilter)MemberwiseClone();
        }
    }

    public class ResponseError
    {
        public string ErrorCode { get; set; }
        public string FieldName { get; set; }
        public string Message { get; set; }
        public Dictionary<string, string> Meta { get; set; }
    }

    public class ResponseStatus
    {
        public ResponseStatus() { }
        public ResponseStatus(string errorCode, string message) { ErrorCode = errorCode; Message = message; }
        public string ErrorCode { get; set; }
        public string Message { get; set; }
        public List<ResponseError> Errors { get; set; }
    }
}
