// Stand-in for Xamarin.Forms.Build.Tasks' XamlG: for each XAML file (AdditionalFiles *.xaml with x:Class) a partial class
// with one field per x:Name and InitializeComponent() that loads the embedded XAML at run time; members the class already has are left out.
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.Text;

namespace Xamarin.Forms.Build.Tasks
{
    [Generator(LanguageNames.CSharp)]
    public sealed class XamlGenerator : IIncrementalGenerator
    {
        const string XFUri = "http://xamarin.com/schemas/2014/forms";
        const string X2009 = "http://schemas.microsoft.com/winfx/2009/xaml";
        const string X2006 = "http://schemas.microsoft.com/winfx/2006/xaml";
        const string GenAttr = "[global::System.CodeDom.Compiler.GeneratedCodeAttribute(\"Xamarin.Forms.Build.Tasks.XamlG\", \"2.0.0.0\")]";

        static readonly DiagnosticDescriptor BadXaml = new DiagnosticDescriptor("XAMLG001", "XAML file could not be read",
            "XamlG: {0}: {1}", "XamlG", DiagnosticSeverity.Warning, true);

        sealed class XamlClass
        {
            public string Path, Namespace, Name, Error;
            public List<KeyValuePair<string, string>> Fields = new List<KeyValuePair<string, string>>();
            public string FullName => string.IsNullOrEmpty(Namespace) ? Name : Namespace + "." + Name;
        }

        public void Initialize(IncrementalGeneratorInitializationContext context)
        {
            var classes = context.AdditionalTextsProvider
                .Where(t => t.Path.EndsWith(".xaml", StringComparison.OrdinalIgnoreCase))
                .Select((t, ct) => Parse(t.Path, t.GetText(ct)?.ToString()))
                .Where(c => c != null)
                .Collect();
            context.RegisterSourceOutput(classes.Combine(context.CompilationProvider), (spc, pair) => Emit(spc, pair.Left, pair.Right));
        }

        static XamlClass Parse(string path, string text)
        {
            if (text == null) return null;
            XDocument doc;
            try { doc = XDocument.Parse(text); }
            catch (Exception ex) { return new XamlClass { Path = path, Error = ex.Message }; }
            var root = doc.Root;
            var cls = (string)root.Attribute(XName.Get("Class", X2009)) ?? (string)root.Attribute(XName.Get("Class", X2006));
            if (string.IsNullOrWhiteSpace(cls)) return null;
            cls = cls.Trim();
            int dot = cls.LastIndexOf('.');
            var result = new XamlClass { Path = path, Namespace = dot < 0 ? "" : cls.Substring(0, dot), Name = cls.Substring(dot + 1) };
            var seen = new HashSet<string>();
            Collect(root, result, seen);
            return result;
        }

        static void Collect(XElement e, XamlClass result, HashSet<string> seen)
        {
            var name = (string)e.Attribute(XName.Get("Name", X2009)) ?? (string)e.Attribute(XName.Get("Name", X2006));
            if (!string.IsNullOrWhiteSpace(name) && seen.Add(name.Trim()))
            {
                var type = TypeOf(e);
                if (type != null) result.Fields.Add(new KeyValuePair<string, string>(name.Trim(), type));
            }
            foreach (var child in e.Elements())
            {
                var local = child.Name.LocalName;
                if (local == "DataTemplate" || local == "ControlTemplate") continue;
                Collect(child, result, seen);
            }
        }

        static string TypeOf(XElement e) => TypeName(e.Name.NamespaceName, e.Name.LocalName, e, (string)e.Attribute(XName.Get("TypeArguments", X2009)));

        static string TypeName(string ns, string local, XElement scope, string typeArgs)
        {
            string baseName;
            if (ns == X2009 || ns == X2006)
            {
                baseName = XType(local);
                if (baseName == null) return null;
            }
            else if (ns == XFUri) baseName = "global::Xamarin.Forms." + local;
            else if (ns.StartsWith("clr-namespace:", StringComparison.Ordinal))
            {
                var clrNs = ns.Substring("clr-namespace:".Length).Split(';')[0].Trim();
                baseName = "global::" + (clrNs.Length == 0 ? "" : clrNs + ".") + local;
            }
            else if (ns.StartsWith("using:", StringComparison.Ordinal))
                baseName = "global::" + ns.Substring("using:".Length).Trim() + "." + local;
            else return null;
            if (string.IsNullOrWhiteSpace(typeArgs)) return baseName;
            var args = new List<string>();
            foreach (var a in typeArgs.Split(','))
            {
                var arg = a.Trim();
                int colon = arg.IndexOf(':');
                var prefix = colon < 0 ? "" : arg.Substring(0, colon);
                var argLocal = colon < 0 ? arg : arg.Substring(colon + 1);
                var argNs = scope.GetNamespaceOfPrefix(prefix) ?? (prefix.Length == 0 ? scope.GetDefaultNamespace() : null);
                var t = argNs == null ? null : TypeName(argNs.NamespaceName, argLocal, scope, null);
                if (t == null) return null;
                args.Add(t);
            }
            return baseName + "<" + string.Join(", ", args) + ">";
        }

        static string XType(string local)
        {
            switch (local)
            {
                case "String": return "global::System.String";
                case "Object": return "global::System.Object";
                case "Boolean": return "global::System.Boolean";
                case "Char": return "global::System.Char";
                case "Byte": return "global::System.Byte";
                case "Int16": return "global::System.Int16";
                case "Int32": return "global::System.Int32";
                case "Int64": return "global::System.Int64";
                case "Single": return "global::System.Single";
                case "Double": return "global::System.Double";
                case "Decimal": return "global::System.Decimal";
                case "TimeSpan": return "global::System.TimeSpan";
                case "DateTime": return "global::System.DateTime";
                case "Uri": return "global::System.Uri";
                case "Array": return "global::System.Array";
                default: return null;
            }
        }

        static void Emit(SourceProductionContext spc, ImmutableArray<XamlClass> classes, Compilation compilation)
        {
            var done = new HashSet<string>();
            foreach (var c in classes.OrderBy(c => c.Path, StringComparer.Ordinal))
            {
                if (c.Error != null)
                {
                    spc.ReportDiagnostic(Diagnostic.Create(BadXaml, Location.None, c.Path, c.Error));
                    continue;
                }
                if (!done.Add(c.FullName)) continue;
                var symbol = compilation.GetTypeByMetadataName(c.FullName);
                bool Has(string member) => symbol != null && !symbol.GetMembers(member).IsEmpty;
                var sb = new StringBuilder();
                sb.AppendLine("// <auto-generated/>");
                sb.AppendLine("// Generated by the XamlG stand-in from " + System.IO.Path.GetFileName(c.Path));
                if (c.Namespace.Length > 0) sb.Append("namespace ").Append(c.Namespace).AppendLine(" {");
                sb.Append("    partial class ").Append(c.Name).AppendLine(" {");
                var fields = c.Fields.Where(f => !Has(f.Key)).ToList();
                foreach (var f in fields)
                {
                    sb.Append("        ").AppendLine(GenAttr);
                    sb.Append("        private ").Append(f.Value).Append(' ').Append(f.Key).AppendLine(";");
                }
                if (!Has("InitializeComponent"))
                {
                    sb.AppendLine("        [global::System.Diagnostics.CodeAnalysis.SuppressMessage(\"Microsoft.Performance\", \"CA1822:MarkMembersAsStatic\", Justification=\"Auto generated code.\")]");
                    sb.Append("        ").AppendLine(GenAttr);
                    sb.AppendLine("        private void InitializeComponent() {");
                    sb.Append("            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(global::").Append(c.FullName).AppendLine("));");
                    foreach (var f in c.Fields)
                    {
                        var type = f.Value;
                        if (Has(f.Key))
                        {
                            var member = symbol.GetMembers(f.Key)[0];
                            if (member is IFieldSymbol fs && !fs.IsReadOnly && !fs.IsConst) type = fs.Type.ToDisplayString(SymbolDisplayFormat.FullyQualifiedFormat);
                            else if (member is IPropertySymbol ps && ps.SetMethod != null) type = ps.Type.ToDisplayString(SymbolDisplayFormat.FullyQualifiedFormat);
                            else continue;
                        }
                        sb.Append("            ").Append(f.Key).Append(" = global::Xamarin.Forms.NameScopeExtensions.FindByName<")
                          .Append(type).Append(">(this, \"").Append(f.Key).AppendLine("\");");
                    }
                    sb.AppendLine("        }");
                }
                sb.AppendLine("    }");
                if (c.Namespace.Length > 0) sb.AppendLine("}");
                spc.AddSource(c.FullName + ".xaml.g.cs", SourceText.From(sb.ToString(), Encoding.UTF8));
            }
        }
    }
}
