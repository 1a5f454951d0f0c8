// Stand-in for the ServiceStack framework (only ServiceStack.Text is served): written from its callers; JSON and JSV go through ServiceStack.Text.
// The project's files import these namespaces but use nothing from them; each holds one placeholder
// so that the using directives compile.
namespace ServiceStack.Auth { internal static class NamespacePlaceholder { } }
namespace ServiceStack.Configuration { internal static class NamespacePlaceholder { } }
namespace ServiceStack.Data { internal static class NamespacePlaceholder { } }
namespace ServiceStack.DataAnnotations { internal static class NamespacePlaceholder { } }
namespace ServiceStack.FluentValidation.Results { internal static class NamespacePlaceholder { } }
namespace ServiceStack.ServiceModel { internal static class NamespacePlaceholder { } }
namespace ServiceStack.Validation { internal static class NamespacePlaceholder { } }
