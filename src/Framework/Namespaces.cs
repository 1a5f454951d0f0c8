// Namespaces that files of the service import (with a using directive) and take no type from.
// A using directive needs its namespace to exist, so each is declared here by one small type
// that only names what the namespace is for.

namespace IXVEVO.GARROLOR.Framework.DataModel
{
    /// <summary>The framework's data model types.</summary>
    internal static class NamespaceDoc { }
}

namespace IXVEVO.GARROLOR.Framework.Services.Impl
{
    /// <summary>The framework's service implementations.</summary>
    internal static class NamespaceDoc { }
}

namespace IXVEVO.GARROLOR.Framework.Services.Serializers
{
    /// <summary>The framework's serializers.</summary>
    internal static class NamespaceDoc { }
}

namespace IXVEVO.GARROLOR.Framework.Services.ModelToSDKconvert
{
    /// <summary>The framework's conversions from the model to the SDK.</summary>
    internal static class NamespaceDoc { }
}

namespace IXVEVO.GARROLOR.UI
{
    /// <summary>User interface helpers.</summary>
    internal static class NamespaceDoc { }
}

namespace IXVEVO.GARROLOR.Utility
{
    /// <summary>General utilities.</summary>
    internal static class NamespaceDoc { }
}

namespace IXVEVO.Trim.UserDataLayer.Component.Valence
{
    /// <summary>Components of the user data layer.</summary>
    internal static class NamespaceDoc { }
}

namespace Utils
{
    /// <summary>General utilities (top-level namespace).</summary>
    internal static class NamespaceDoc { }
}

