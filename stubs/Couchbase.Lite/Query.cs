// Stand-in for Couchbase.Lite.Query: the query builder, evaluated in memory over the database's documents.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Couchbase.Lite.Query
{
    public interface IExpression
    {
        IExpression And(IExpression expression);
        IExpression Or(IExpression expression);
        IExpression EqualTo(IExpression expression);
        IExpression NotEqualTo(IExpression expression);
        IExpression GreaterThan(IExpression expression);
        IExpression GreaterThanOrEqualTo(IExpression expression);
        IExpression LessThan(IExpression expression);
        IExpression LessThanOrEqualTo(IExpression expression);
        IExpression Like(IExpression expression);
        IExpression Regex(IExpression expression);
        IExpression In(params IExpression[] expressions);
        IExpression Between(IExpression expression1, IExpression expression2);
        IExpression Is(IExpression expression);
        IExpression IsNot(IExpression expression);
        IExpression IsNullOrMissing();
        IExpression NotNullOrMissing();
    }

    public interface IPropertyExpression : IExpression
    {
        IExpression From(string alias);
    }

    public interface IMetaExpression : IExpression
    {
        IExpression From(string alias);
    }

    // One document being looked at by a query.
    internal sealed class QueryRow
    {
        public string Id;
        public long Sequence;
        public Dictionary<string, object> Body;
    }

    internal sealed class QueryExpression : IPropertyExpression, IMetaExpression
    {
        internal readonly Func<QueryRow, object> Eval; // stored value, or DataOps.Missing
        internal readonly string ColumnName;

        internal QueryExpression(Func<QueryRow, object> eval, string columnName = null)
        {
            Eval = eval;
            ColumnName = columnName;
        }

        internal static object Of(IExpression e, QueryRow row) => ((QueryExpression)e).Eval(row);

        internal static bool IsUnknown(object v) => v == null || ReferenceEquals(v, DataOps.Missing);

        internal static bool Truthy(object v) => v is bool b ? b : (v is long || v is double) && DataOps.ToDouble(v) != 0;

        private static bool Falsy(object v) => !IsUnknown(v) && !Truthy(v);

        private IExpression Compare(IExpression other, Func<int, bool> test) => new QueryExpression(row =>
        {
            object a = Eval(row), b = Of(other, row);
            if (ReferenceEquals(a, DataOps.Missing) || ReferenceEquals(b, DataOps.Missing)) return DataOps.Missing;
            if (a == null || b == null) return null;
            return test(DataOps.Compare(a, b));
        });

        private IExpression Match(IExpression other, Func<string, string, bool> test) => new QueryExpression(row =>
        {
            object a = Eval(row), b = Of(other, row);
            if (ReferenceEquals(a, DataOps.Missing) || ReferenceEquals(b, DataOps.Missing)) return DataOps.Missing;
            if (a is string sa && b is string sb) return test(sa, sb);
            return null;
        });

        public IExpression And(IExpression expression) => new QueryExpression(row =>
        {
            object a = Eval(row), b = Of(expression, row);
            if (Falsy(a) || Falsy(b)) return false;
            return Truthy(a) && Truthy(b) ? (object)true : null;
        });

        public IExpression Or(IExpression expression) => new QueryExpression(row =>
        {
            object a = Eval(row), b = Of(expression, row);
            if (Truthy(a) || Truthy(b)) return true;
            return Falsy(a) && Falsy(b) ? (object)false : null;
        });

        public IExpression EqualTo(IExpression expression) => Compare(expression, c => c == 0);
        public IExpression NotEqualTo(IExpression expression) => Compare(expression, c => c != 0);
        public IExpression GreaterThan(IExpression expression) => Compare(expression, c => c > 0);
        public IExpression GreaterThanOrEqualTo(IExpression expression) => Compare(expression, c => c >= 0);
        public IExpression LessThan(IExpression expression) => Compare(expression, c => c < 0);
        public IExpression LessThanOrEqualTo(IExpression expression) => Compare(expression, c => c <= 0);
        public IExpression Like(IExpression expression) => Match(expression, DataOps.LikeMatch);
        public IExpression Regex(IExpression expression) => Match(expression, (s, p) => System.Text.RegularExpressions.Regex.IsMatch(s, p));
        public IExpression Between(IExpression expression1, IExpression expression2) => GreaterThanOrEqualTo(expression1).And(LessThanOrEqualTo(expression2));

        public IExpression In(params IExpression[] expressions) => new QueryExpression(row =>
        {
            object a = Eval(row);
            if (IsUnknown(a)) return a;
            return expressions.Any(e => { var b = Of(e, row); return DataOps.Rank(a) == DataOps.Rank(b) && DataOps.Compare(a, b) == 0; });
        });

        public IExpression Is(IExpression expression) => new QueryExpression(row => DataOps.Compare(Eval(row), Of(expression, row)) == 0);
        public IExpression IsNot(IExpression expression) => new QueryExpression(row => DataOps.Compare(Eval(row), Of(expression, row)) != 0);
        public IExpression IsNullOrMissing() => new QueryExpression(row => IsUnknown(Eval(row)));
        public IExpression NotNullOrMissing() => new QueryExpression(row => !IsUnknown(Eval(row)));

        public IExpression From(string alias) => this; // one data source a query: the alias changes nothing
    }

    public static class Expression
    {
        public static IPropertyExpression Property(string property)
        {
            var segments = property.Split('.');
            var column = segments[segments.Length - 1];
            if (column.Contains('[')) column = column.Substring(0, column.IndexOf('['));
            return new QueryExpression(row => Resolve(row.Body, segments), column);
        }

        private static object Resolve(object current, string[] segments)
        {
            foreach (var segment in segments)
            {
                var parts = segment.Split('[');
                if (parts[0].Length > 0)
                {
                    if (!(current is Dictionary<string, object> d) || !d.TryGetValue(parts[0], out current)) return DataOps.Missing;
                }
                for (int i = 1; i < parts.Length; i++)
                {
                    if (!(current is List<object> l) || !int.TryParse(parts[i].TrimEnd(']'), out var index) || index < 0 || index >= l.Count) return DataOps.Missing;
                    current = l[index];
                }
            }
            return current;
        }

        private static IExpression Constant(object value)
        {
            var stored = DataOps.ToStore(value);
            return new QueryExpression(row => stored);
        }

        public static IExpression String(string value) => Constant(value);
        public static IExpression Int(int value) => Constant(value);
        public static IExpression Long(long value) => Constant(value);
        public static IExpression Double(double value) => Constant(value);
        public static IExpression Float(float value) => Constant(value);
        public static IExpression Boolean(bool value) => Constant(value);
        public static IExpression Date(DateTimeOffset value) => Constant(value);
        public static IExpression Value(object value) => Constant(value);

        public static IExpression Not(IExpression expression) => new QueryExpression(row =>
        {
            var v = QueryExpression.Of(expression, row);
            return QueryExpression.IsUnknown(v) ? null : (object)!QueryExpression.Truthy(v);
        });
    }

    public static class Meta
    {
        public static IMetaExpression ID => new QueryExpression(row => row.Id, "id");
        public static IMetaExpression Sequence => new QueryExpression(row => row.Sequence, "sequence");
    }

    public interface ISelectResult { }

    public interface ISelectResultAs : ISelectResult
    {
        ISelectResult As(string alias);
    }

    public interface ISelectResultFrom : ISelectResult
    {
        ISelectResult From(string alias);
    }

    internal sealed class SelectResultImpl : ISelectResultAs, ISelectResultFrom
    {
        internal QueryExpression Expression; // null: all properties of the document
        internal string Alias;

        public ISelectResult As(string alias) { Alias = alias; return this; }
        public ISelectResult From(string alias) { Alias = alias; return this; }
    }

    public static class SelectResult
    {
        public static ISelectResultFrom All() => new SelectResultImpl();
        public static ISelectResultAs Expression(IExpression expression) => new SelectResultImpl { Expression = (QueryExpression)expression };
        public static ISelectResultAs Property(string property) => Expression(Query.Expression.Property(property));
    }

    public interface IDataSource { }

    public interface IDataSourceAs : IDataSource
    {
        IDataSource As(string alias);
    }

    internal sealed class DataSourceImpl : IDataSourceAs
    {
        internal Couchbase.Lite.Database Database;
        internal string Alias;

        public IDataSource As(string alias) { Alias = alias; return this; }
    }

    public static class DataSource
    {
        public static IDataSourceAs Database(Couchbase.Lite.Database database) => new DataSourceImpl { Database = database };
    }

    public interface IOrdering { }

    public interface ISortOrder : IOrdering
    {
        IOrdering Ascending();
        IOrdering Descending();
    }

    internal sealed class OrderingImpl : ISortOrder
    {
        internal QueryExpression Expression;
        internal bool IsDescending;

        public IOrdering Ascending() { IsDescending = false; return this; }
        public IOrdering Descending() { IsDescending = true; return this; }
    }

    public static class Ordering
    {
        public static ISortOrder Property(string property) => Expression(Query.Expression.Property(property));
        public static ISortOrder Expression(IExpression expression) => new OrderingImpl { Expression = (QueryExpression)expression };
    }

    public interface IQuery : IDisposable
    {
        IResultSet Execute();
    }

    public interface ISelect : IQuery
    {
        IFrom From(IDataSource dataSource);
    }

    public interface ILimit : IQuery { }

    public interface IOrderBy : IQuery
    {
        ILimit Limit(IExpression limit, IExpression offset = null);
    }

    public interface IWhere : IQuery
    {
        IOrderBy OrderBy(params IOrdering[] orderings);
        ILimit Limit(IExpression limit, IExpression offset = null);
    }

    public interface IFrom : IQuery
    {
        IWhere Where(IExpression expression);
        IOrderBy OrderBy(params IOrdering[] orderings);
        ILimit Limit(IExpression limit, IExpression offset = null);
    }

    public static class QueryBuilder
    {
        public static ISelect Select(params ISelectResult[] results) => new QueryImpl(results);
    }

    internal sealed class QueryImpl : ISelect, IFrom, IWhere, IOrderBy, ILimit
    {
        private readonly SelectResultImpl[] _select;
        private DataSourceImpl _from;
        private QueryExpression _where;
        private OrderingImpl[] _orderBy = new OrderingImpl[0];
        private QueryExpression _limit, _offset;

        internal QueryImpl(ISelectResult[] select)
        {
            _select = select.Cast<SelectResultImpl>().ToArray();
        }

        public IFrom From(IDataSource dataSource) { _from = (DataSourceImpl)dataSource; return this; }
        public IWhere Where(IExpression expression) { _where = (QueryExpression)expression; return this; }
        public IOrderBy OrderBy(params IOrdering[] orderings) { _orderBy = orderings.Cast<OrderingImpl>().ToArray(); return this; }
        public ILimit Limit(IExpression limit, IExpression offset = null) { _limit = (QueryExpression)limit; _offset = (QueryExpression)offset; return this; }

        public IResultSet Execute()
        {
            var rows = _from.Database.Snapshot().Select(r => new QueryRow { Id = r.Id, Sequence = r.Sequence, Body = r.Body });
            if (_where != null) rows = rows.Where(row => QueryExpression.Truthy(_where.Eval(row)));
            var list = rows.ToList();
            if (_orderBy.Length > 0)
            {
                var comparer = Comparer<QueryRow>.Create((x, y) =>
                {
                    foreach (var o in _orderBy)
                    {
                        int c = DataOps.Compare(o.Expression.Eval(x), o.Expression.Eval(y));
                        if (c != 0) return o.IsDescending ? -c : c;
                    }
                    return 0;
                });
                list = list.OrderBy(r => r, comparer).ToList();
            }

            var names = new string[_select.Length];
            int unnamed = 0;
            for (int i = 0; i < _select.Length; i++)
                names[i] = _select[i].Alias ?? (_select[i].Expression == null ? _from.Alias ?? _from.Database.Name : _select[i].Expression.ColumnName ?? "$" + (++unnamed));
            var isAll = _select.Select(s => s.Expression == null).ToArray();

            IEnumerable<Result> results = list.Select(row => new Result(names, isAll, _select.Select(s => s.Expression == null ? row.Body : s.Expression.Eval(row)).ToArray()));
            if (_offset != null) results = results.Skip((int)DataOps.ToLong(_offset.Eval(null)));
            if (_limit != null) results = results.Take((int)DataOps.ToLong(_limit.Eval(null)));
            return new ResultSet(results.ToList());
        }

        /// <summary>
        /// Empty in this stub; the library's query releases its native query and any listeners on
        /// Dispose.
        /// </summary>
        public void Dispose() { }
    }

    public interface IResultSet : IEnumerable<Result>, IDisposable
    {
        List<Result> AllResults();
    }

    internal sealed class ResultSet : IResultSet
    {
        private readonly List<Result> _results;
        private int _next;

        internal ResultSet(List<Result> results) { _results = results; }

        // Like the real result set, each row is handed out once.
        public List<Result> AllResults()
        {
            var rest = _results.Skip(_next).ToList();
            _next = _results.Count;
            return rest;
        }

        public IEnumerator<Result> GetEnumerator()
        {
            while (_next < _results.Count) yield return _results[_next++];
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        /// <summary>
        /// Empty in this stub; the library's result set releases its native enumerator on Dispose.
        /// </summary>
        public void Dispose() { }
    }

    public sealed class Result : IEnumerable<KeyValuePair<string, object>>
    {
        private readonly string[] _names;
        private readonly object[] _values; // stored values, or DataOps.Missing
        internal readonly bool[] IsAll;    // column made by SelectResult.All()

        internal Result(string[] names, bool[] isAll, object[] values)
        {
            _names = names;
            IsAll = isAll;
            _values = values;
        }

        private int IndexOf(string key) => Array.IndexOf(_names, key);
        private object Raw(int index) => index >= 0 && index < _values.Length && !ReferenceEquals(_values[index], DataOps.Missing) ? _values[index] : null;
        private object Raw(string key) => Raw(IndexOf(key));

        public int Count => _names.Length;
        public ICollection<string> Keys => _names.ToList();
        public bool Contains(string key) => IndexOf(key) >= 0 && !ReferenceEquals(_values[IndexOf(key)], DataOps.Missing);

        public IFragment this[int index] => new Fragment(index >= 0 && index < _values.Length && !ReferenceEquals(_values[index], DataOps.Missing) ? DataOps.Wrap(_values[index], false) : DataOps.Missing);
        public IFragment this[string key] => this[IndexOf(key)];

        public object GetValue(int index) => DataOps.Wrap(Raw(index), false);
        public object GetValue(string key) => DataOps.Wrap(Raw(key), false);
        public string GetString(int index) => DataOps.ToStringValue(Raw(index));
        public string GetString(string key) => DataOps.ToStringValue(Raw(key));
        public int GetInt(int index) => (int)DataOps.ToLong(Raw(index));
        public int GetInt(string key) => (int)DataOps.ToLong(Raw(key));
        public bool GetBoolean(int index) => DataOps.ToBool(Raw(index));
        public bool GetBoolean(string key) => DataOps.ToBool(Raw(key));
        public ArrayObject GetArray(int index) => GetValue(index) as ArrayObject;
        public ArrayObject GetArray(string key) => GetValue(key) as ArrayObject;
        public DictionaryObject GetDictionary(int index) => GetValue(index) as DictionaryObject;
        public DictionaryObject GetDictionary(string key) => GetValue(key) as DictionaryObject;

        public Dictionary<string, object> ToDictionary()
        {
            var result = new Dictionary<string, object>();
            for (int i = 0; i < _names.Length; i++)
                if (!ReferenceEquals(_values[i], DataOps.Missing)) result[_names[i]] = DataOps.ToPlain(_values[i]);
            return result;
        }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
        {
            for (int i = 0; i < _names.Length; i++)
                if (!ReferenceEquals(_values[i], DataOps.Missing)) yield return new KeyValuePair<string, object>(_names[i], DataOps.Wrap(_values[i], false));
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
