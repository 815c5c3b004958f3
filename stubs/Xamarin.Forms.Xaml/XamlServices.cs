// Stand-in for Xamarin.Forms.Xaml: markup-extension interfaces, attributes and the service providers that XAML-compiled code builds.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Xaml
{
    public interface IMarkupExtension
    {
        object ProvideValue(IServiceProvider serviceProvider);
    }

    public interface IMarkupExtension<out T> : IMarkupExtension
    {
        new T ProvideValue(IServiceProvider serviceProvider);
    }

    public interface IProvideValueTarget
    {
        object TargetObject { get; }
        object TargetProperty { get; }
    }

    public interface IProvideParentValues : IProvideValueTarget
    {
        IEnumerable<object> ParentObjects { get; }
    }

    public interface IReferenceProvider
    {
        object FindByName(string name);
    }

    public interface IXamlTypeResolver
    {
        Type Resolve(string qualifiedTypeName, IServiceProvider serviceProvider = null);
        bool TryResolve(string qualifiedTypeName, out Type type);
    }

    public interface IXmlLineInfoProvider
    {
        IXmlLineInfo XmlLineInfo { get; }
    }

    public class XmlLineInfo : IXmlLineInfo
    {
        readonly bool hasLineInfo;
        public XmlLineInfo() { }
        public XmlLineInfo(int linenumber, int lineposition)
        {
            hasLineInfo = true;
            LineNumber = linenumber;
            LinePosition = lineposition;
        }
        public bool HasLineInfo() => hasLineInfo;
        public int LineNumber { get; }
        public int LinePosition { get; }
    }

    public class XamlParseException : Exception
    {
        public XamlParseException(string message) : base(message) { }
        public XamlParseException(string message, IXmlLineInfo xmlInfo, Exception innerException = null)
            : base(Format(message, xmlInfo), innerException)
        {
            XmlInfo = xmlInfo;
        }
        public IXmlLineInfo XmlInfo { get; }
        static string Format(string message, IXmlLineInfo info) =>
            info != null && info.HasLineInfo() ? $"Position {info.LineNumber}:{info.LinePosition}. {message}" : message;
    }

    public enum XamlCompilationOptions
    {
        Skip = 1 << 0,
        Compile = 1 << 1,
    }

    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
    public sealed class XamlCompilationAttribute : Attribute
    {
        public XamlCompilationAttribute(XamlCompilationOptions xamlCompilationOptions) { XamlCompilationOptions = xamlCompilationOptions; }
        public XamlCompilationOptions XamlCompilationOptions { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
    public sealed class XamlFilePathAttribute : Attribute
    {
        public XamlFilePathAttribute([CallerFilePath] string filePath = "") { FilePath = filePath; }
        public string FilePath { get; }
    }
}

namespace Xamarin.Forms.Xaml.Internals
{
    public class XamlServiceProvider : IServiceProvider
    {
        readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

        public XamlServiceProvider() { }

        public object GetService(Type serviceType) => services.TryGetValue(serviceType, out var service) ? service : null;

        public void Add(Type type, object service) => services[type] = service;
    }

    public class XmlNamespaceResolver : IXmlNamespaceResolver
    {
        readonly Dictionary<string, string> namespaces = new Dictionary<string, string>();

        /// <summary>
        /// This stub answers both GetNamespacesInScope, with a copy of the prefix map, and
        /// LookupPrefix, with the first prefix bound to the namespace; Xamarin.Forms' resolver
        /// throws NotImplementedException from both.
        /// </summary>
        public IDictionary<string, string> GetNamespacesInScope(XmlNamespaceScope scope) => new Dictionary<string, string>(namespaces);

        public string LookupNamespace(string prefix) => namespaces.TryGetValue(prefix ?? "", out var ns) ? ns : null;

        public string LookupPrefix(string namespaceName) => namespaces.FirstOrDefault(p => p.Value == namespaceName).Key;

        public void Add(string prefix, string ns) => namespaces[prefix ?? ""] = ns;
    }

    public class SimpleValueTargetProvider : IProvideParentValues, IProvideValueTarget, IReferenceProvider
    {
        readonly object[] objectAndParents;
        readonly INameScope scope;

        public SimpleValueTargetProvider(object[] objectAndParents, object targetProperty, INameScope scope)
        {
            if (objectAndParents == null) throw new ArgumentNullException(nameof(objectAndParents));
            if (objectAndParents.Length == 0) throw new ArgumentException("objectAndParents is empty");
            this.objectAndParents = objectAndParents;
            TargetProperty = targetProperty;
            this.scope = scope;
        }

        public SimpleValueTargetProvider(object[] objectAndParents, object targetProperty) : this(objectAndParents, targetProperty, null) { }

        public IEnumerable<object> ParentObjects => objectAndParents;
        public object TargetObject => objectAndParents[0];
        public object TargetProperty { get; }

        public object FindByName(string name)
        {
            var found = scope?.FindByName(name);
            if (found != null) return found;
            foreach (var o in objectAndParents)
            {
                if (!(o is BindableObject bo)) continue;
                var ns = NameScope.GetNameScope(bo);
                found = ns?.FindByName(name);
                if (found != null) return found;
            }
            return null;
        }
    }

    public class XamlTypeResolver : IXamlTypeResolver
    {
        readonly IXmlNamespaceResolver namespaceResolver;
        readonly Assembly currentAssembly;

        public XamlTypeResolver(IXmlNamespaceResolver namespaceResolver, Assembly currentAssembly)
        {
            this.namespaceResolver = namespaceResolver ?? throw new ArgumentNullException(nameof(namespaceResolver));
            this.currentAssembly = currentAssembly;
        }

        public Type Resolve(string qualifiedTypeName, IServiceProvider serviceProvider = null)
        {
            if (TryResolve(qualifiedTypeName, out var type)) return type;
            var lineInfo = (serviceProvider?.GetService(typeof(IXmlLineInfoProvider)) as IXmlLineInfoProvider)?.XmlLineInfo;
            throw new XamlParseException($"Type {qualifiedTypeName} not found", lineInfo);
        }

        public bool TryResolve(string qualifiedTypeName, out Type type)
        {
            type = null;
            if (string.IsNullOrWhiteSpace(qualifiedTypeName)) return false;
            var parts = qualifiedTypeName.Trim().Split(':');
            var prefix = parts.Length == 2 ? parts[0] : "";
            var name = parts.Length == 2 ? parts[1] : parts[0];
            var ns = namespaceResolver.LookupNamespace(prefix);
            if (ns == null) return false;
            type = XamlTypes.Resolve(ns, name, null, currentAssembly) ?? XamlTypes.Resolve(ns, name + "Extension", null, currentAssembly);
            return type != null;
        }
    }

    public class XmlLineInfoProvider : IXmlLineInfoProvider
    {
        public XmlLineInfoProvider(IXmlLineInfo xmlLineInfo) { XmlLineInfo = xmlLineInfo; }
        public IXmlLineInfo XmlLineInfo { get; }
    }
}

namespace Xamarin.Forms.Xaml.Diagnostics
{
    /// <summary>
    /// RegisterSourceInfo has an empty body in this stub, so no source position is ever recorded;
    /// Xamarin.Forms keeps each target's position for its visual diagnostics.
    /// </summary>
    public static class VisualDiagnostics
    {
        // XAML source positions serve only the IDE's tools.
        public static void RegisterSourceInfo(object target, Uri uri, int lineNumber, int linePosition) { }
    }
}

namespace Xamarin.Forms.Internals
{
    public static class ResourceLoader
    {
        public static Func<ResourceLoadingQuery, ResourceLoadingResponse> ResourceProvider2 { get; set; }

        public static bool CanProvideContentFor(ResourceLoadingQuery rlq) => ResourceProvider2?.Invoke(rlq) != null;

        public class ResourceLoadingQuery
        {
            public AssemblyName AssemblyName { get; set; }
            public string ResourcePath { get; set; }
            public object Instance { get; set; }
        }

        /// <summary>
        /// The response type has no members in this stub; in Xamarin.Forms it carries the loaded
        /// resource content back to the XAML loader.
        /// </summary>
        public class ResourceLoadingResponse
        {
        }
    }
}
