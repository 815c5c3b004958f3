// Stand-in for Couchbase.Lite: namespaces that the app imports but uses nothing from (a namespace exists in an assembly only through a type).
namespace Couchbase.Lite.DI { internal static class NamespaceMarker { } }
namespace Couchbase.Lite.Logging { internal static class NamespaceMarker { } }
namespace Couchbase.Lite.Support { internal static class NamespaceMarker { } }
