// Stand-in for Kii Cloud (the ranking server): buckets of objects kept in memory. Save stores an object,
// Query and Count really filter by the clauses, and the callbacks run at once.
using System;
using System.Collections.Generic;

namespace KiiCorp.Cloud.Storage
{
	public static class Kii
	{
		static readonly Dictionary<string, KiiBucket> _buckets = new Dictionary<string, KiiBucket>();
		public static KiiBucket Bucket (string name) {
			KiiBucket b;
			if (!_buckets.TryGetValue(name, out b)) _buckets[name] = b = new KiiBucket();
			return b;
		}
	}

	public delegate void KiiQueryCallback<T> (KiiQueryResult<T> result, Exception e);
	public delegate void KiiCountCallback (KiiBucket bucket, KiiQuery query, int count, Exception e);

	public class KiiBucket
	{
		internal readonly List<KiiObject> _objects = new List<KiiObject>();

		public KiiObject NewKiiObject () { return new KiiObject(this); }
		public void Query (KiiQuery query, KiiQueryCallback<KiiObject> callback) {
			KiiQueryResult<KiiObject> res = new KiiQueryResult<KiiObject>();
			foreach (KiiObject o in _objects) if (query._clause._test(o)) res.Add(o);
			callback(res, null);
		}
		public void Count (KiiQuery query, KiiCountCallback callback) {
			int n = 0;
			foreach (KiiObject o in _objects) if (query._clause._test(o)) n++;
			callback(this, query, n, null);
		}
	}

	public class KiiObject
	{
		readonly KiiBucket _bucket;
		readonly Dictionary<string, object> _fields = new Dictionary<string, object>();
		internal KiiObject (KiiBucket bucket) { _bucket = bucket; }

		public object this[string key] {
			get { object v; return _fields.TryGetValue(key, out v) ? v : null; }
			set { _fields[key] = value; }
		}
		public double GetDouble (string key) { return Convert.ToDouble(this[key]); }
		/// <summary>
		/// Kii Cloud stores a copy on its server, but this bucket keeps the object itself. Fields
		/// set after Save therefore show in later queries without saving again.
		/// </summary>
		public void Save () { if (!_bucket._objects.Contains(this)) _bucket._objects.Add(this); }
	}

	public class KiiQueryResult<T> : List<T> { }

	public class KiiQuery
	{
		internal readonly KiiClause _clause;
		public KiiQuery (KiiClause clause) { _clause = clause; }
	}

	public class KiiClause
	{
		internal Func<KiiObject, bool> _test;
		KiiClause (Func<KiiObject, bool> test) { _test = test; }

		static int compare (object a, object b) {
			if (a == null || b == null) return a == b ? 0 : -2;
			if (a is string || b is string) return string.CompareOrdinal(a.ToString(), b.ToString());
			return Convert.ToDouble(a).CompareTo(Convert.ToDouble(b));
		}
		public static KiiClause Equals (string key, object value) { return new KiiClause(o => compare(o[key], value) == 0); }
		public static KiiClause LessThanOrEqual (string key, object value) { return new KiiClause(o => o[key] != null && compare(o[key], value) <= 0); }
		public static KiiClause GreaterThan (string key, object value) { return new KiiClause(o => o[key] != null && compare(o[key], value) > 0); }
		public static KiiClause And (params KiiClause[] clauses) {
			return new KiiClause(o => Array.TrueForAll(clauses, c => c._test(o)));
		}
	}
}
