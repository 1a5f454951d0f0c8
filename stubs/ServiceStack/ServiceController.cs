// Stand-in for the ServiceStack framework (only ServiceStack.Text is served): written from its callers; JSON and JSV go through ServiceStack.Text.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.ExceptionServices;
using ServiceStack.Web;

namespace ServiceStack
{
    public interface IService { }

    /// <summary>Base of the services: public methods named Get, Post, Put, Delete or Any taking one
    /// request DTO handle that DTO.</summary>
    public abstract class Service : IService
    {
        /// <summary>The request being served; set before the service method runs.</summary>
        public IRequest Request { get; set; }

        /// <summary>Resolves T from the host's container; default(T) when not registered.</summary>
        public virtual T TryResolve<T>()
        {
            return HostContext.TryResolve<T>();
        }
    }
}

namespace ServiceStack.Host
{
    /// <summary>The services of a host: which service method handles which request DTO, and the
    /// routes of those DTOs.</summary>
    public class ServiceController
    {
        static readonly string[] ServiceVerbs = { "GET", "POST", "PUT", "DELETE", "ANY" };

        class Operation
        {
            public Type ServiceType;
            public readonly Dictionary<string, MethodInfo> Methods = new Dictionary<string, MethodInfo>(StringComparer.OrdinalIgnoreCase);
        }

        readonly Dictionary<Type, Operation> operations = new Dictionary<Type, Operation>();
        readonly List<RestPath> restPaths = new List<RestPath>();

        /// <summary>Finds every non-abstract Service subclass in the assemblies and maps its request
        /// DTOs; a DTO handled by two services for the same verb is an error.</summary>
        public ServiceController(IEnumerable<Assembly> assemblies)
        {
            foreach (var assembly in assemblies.Distinct())
            {
                foreach (var type in GetLoadableTypes(assembly))
                {
                    if (type.IsClass && !type.IsAbstract && !type.ContainsGenericParameters && typeof(Service).IsAssignableFrom(type))
                        RegisterService(type);
                }
            }
            foreach (var requestType in operations.Keys)
            {
                foreach (RouteAttribute route in requestType.GetCustomAttributes(typeof(RouteAttribute), true))
                    restPaths.Add(new RestPath(requestType, route.Path, route.Verbs));
            }
        }

        static IEnumerable<Type> GetLoadableTypes(Assembly assembly)
        {
            try { return assembly.GetTypes(); }
            catch (ReflectionTypeLoadException ex) { return ex.Types.Where(t => t != null); }
        }

        void RegisterService(Type serviceType)
        {
            foreach (var method in serviceType.GetMethods(BindingFlags.Public | BindingFlags.Instance))
            {
                var verb = method.Name.ToUpperInvariant();
                var parameters = method.GetParameters();
                if (!ServiceVerbs.Contains(verb) || parameters.Length != 1 || method.IsGenericMethodDefinition) continue;
                var requestType = parameters[0].ParameterType;
                if (requestType == typeof(string) || requestType.IsPrimitive || requestType.IsByRef) continue;

                Operation operation;
                if (!operations.TryGetValue(requestType, out operation))
                {
                    operation = new Operation { ServiceType = serviceType };
                    operations[requestType] = operation;
                }
                else if (operation.ServiceType != serviceType)
                {
                    // A method inherited by several services maps to the service that declares it,
                    // or else to the first one found.
                    MethodInfo known;
                    bool inherited = operation.Methods.TryGetValue(verb, out known)
                        && known.Module == method.Module && known.MetadataToken == method.MetadataToken;
                    if (!inherited)
                        throw new InvalidOperationException(string.Format("Request DTO {0} is handled by both {1} and {2}.",
                            requestType.FullName, operation.ServiceType.FullName, serviceType.FullName));
                    if (method.DeclaringType != serviceType) continue;
                    operation.ServiceType = serviceType;
                }
                operation.Methods[verb] = method;
            }
        }

        /// <summary>The routes of the request DTOs that have a service.</summary>
        public IEnumerable<RestPath> RestPaths => restPaths;

        /// <summary>The service type that handles the request DTO type, or null.</summary>
        public Type GetServiceTypeByRequest(Type requestType)
        {
            Operation operation;
            return operations.TryGetValue(requestType, out operation) ? operation.ServiceType : null;
        }

        /// <summary>Runs the service method for the DTO with the current request (or a new
        /// BasicRequest when there is none), without filters.</summary>
        public object Execute(object requestDto)
        {
            return Execute(requestDto, RequestContext.Instance.CurrentRequest ?? new BasicRequest());
        }

        /// <summary>Runs the service method for the DTO with the given request, without filters: the
        /// method for the request's verb, else Any, else the DTO's only method.</summary>
        public object Execute(object requestDto, IRequest req)
        {
            return Execute(requestDto, req, false);
        }

        /// <summary>With strictVerb only the method for the verb, or else Any, is taken.</summary>
        internal object Execute(object requestDto, IRequest req, bool strictVerb)
        {
            var requestType = requestDto.GetType();
            Operation operation;
            if (!operations.TryGetValue(requestType, out operation))
                throw new HttpError(HttpStatusCode.NotImplemented, "NotImplemented", "No service handles " + requestType.Name + ".");

            MethodInfo method;
            if (!operation.Methods.TryGetValue(req?.Verb ?? "", out method) && !operation.Methods.TryGetValue("ANY", out method))
            {
                if (strictVerb || operation.Methods.Count != 1)
                    throw new HttpError(HttpStatusCode.MethodNotAllowed, "MethodNotAllowed",
                        string.Format("{0} does not take {1}.", requestType.Name, req?.Verb));
                method = operation.Methods.Values.First();
            }

            var service = (Service)Activator.CreateInstance(operation.ServiceType);
            service.Request = req;
            try
            {
                return method.Invoke(service, new[] { requestDto });
            }
            catch (TargetInvocationException ex) when (ex.InnerException != null)
            {
                ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                throw;
            }
            finally
            {
                (service as IDisposable)?.Dispose();
            }
        }

        /// <summary>The most specific route for the path and verb, with the values of its {Name}
        /// parts; a 404 HttpError when no route has the path, a 405 when none takes the verb.</summary>
        public RestPath FindRoute(string pathInfo, string verb, out Dictionary<string, string> variables)
        {
            var pathParts = RestPath.SplitPath(pathInfo);
            RestPath best = null;
            variables = null;
            int bestScore = -1;
            bool pathMatched = false;
            foreach (var restPath in restPaths)
            {
                Dictionary<string, string> values;
                int score = restPath.MatchScore(pathParts, out values);
                if (score < 0) continue;
                pathMatched = true;
                if (!restPath.AllowsVerb(verb)) continue;
                if (score > bestScore)
                {
                    best = restPath;
                    bestScore = score;
                    variables = values;
                }
            }
            if (best == null)
            {
                if (pathMatched)
                    throw new HttpError(HttpStatusCode.MethodNotAllowed, "MethodNotAllowed", string.Format("{0} {1} is not allowed.", verb, pathInfo));
                throw new HttpError(HttpStatusCode.NotFound, "NotFound", string.Format("No route for {0} {1}.", verb, pathInfo));
            }
            return best;
        }
    }

    /// <summary>One route of a request DTO.</summary>
    public class RestPath
    {
        readonly string[] parts;

        public RestPath(Type requestType, string path, string verbs)
        {
            RequestType = requestType;
            Path = path;
            parts = SplitPath(path);
            Verbs = string.IsNullOrEmpty(verbs)
                ? new string[0]
                : verbs.Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(v => v.ToUpperInvariant()).ToArray();
        }

        public Type RequestType { get; private set; }
        public string Path { get; private set; }
        /// <summary>The verbs in upper case; empty means every verb.</summary>
        public string[] Verbs { get; private set; }

        /// <summary>The non-empty parts of the path in lower case, e.g. "/Record/5/" gives "record", "5".</summary>
        public static string[] GetPathPartsForMatching(string pathInfo)
        {
            return SplitPath(pathInfo.ToLowerInvariant());
        }

        internal static string[] SplitPath(string path)
        {
            return (path ?? "").Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
        }

        internal bool AllowsVerb(string verb)
        {
            return Verbs.Length == 0 || Verbs.Contains(verb ?? "", StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// -1 when the path does not match; otherwise a score where more literal parts win, then a
        /// route without a {Name*} part, then a route that names its verbs. Literal parts match
        /// ignoring case.
        /// </summary>
        internal int MatchScore(string[] pathParts, out Dictionary<string, string> variables)
        {
            variables = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            int literals = 0;
            bool wildcard = false;
            for (int i = 0; i < parts.Length; i++)
            {
                var part = parts[i];
                if (part.StartsWith("{") && part.EndsWith("}"))
                {
                    var name = part.Substring(1, part.Length - 2);
                    if (name.EndsWith("*") && i == parts.Length - 1)
                    {
                        variables[name.TrimEnd('*')] = string.Join("/", pathParts.Skip(i));
                        wildcard = true;
                        break;
                    }
                    if (i >= pathParts.Length) return -1;
                    variables[name] = pathParts[i];
                }
                else
                {
                    if (i >= pathParts.Length || !string.Equals(part, pathParts[i], StringComparison.OrdinalIgnoreCase)) return -1;
                    literals++;
                }
            }
            if (!wildcard && pathParts.Length != parts.Length) return -1;
            return literals * 100 + (wildcard ? 0 : 10) + (Verbs.Length > 0 ? 1 : 0);
        }
    }
}
