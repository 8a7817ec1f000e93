// Stand-in for the Parse SDK and its server (the game's leaderboard backend, not rebuilt here): objects are
// kept in memory for the run; a query filters by key, orders by a key descending and limits its count.
// Calls return finished tasks.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Parse
{
	public class ParseObject
	{
		static readonly List<ParseObject> stored = new List<ParseObject>();
		readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public string ClassName { get; private set; }

		public ParseObject(string className)
		{
			ClassName = className;
		}

		public object this[string key]
		{
			get { return values[key]; }
			set { values[key] = value; }
		}

		public T Get<T>(string key)
		{
			return (T)Convert.ChangeType(values[key], typeof(T));
		}

		public Task SaveAsync()
		{
			lock(stored)
			{
				if(!stored.Contains(this)) stored.Add(this);
			}
			return Task.CompletedTask;
		}

		public static ParseQuery<ParseObject> GetQuery(string className)
		{
			return new ParseQuery<ParseObject>(() => { lock(stored) return stored.Where(o => o.ClassName == className).ToList(); });
		}
	}

	public class ParseQuery<T> where T : ParseObject
	{
		readonly Func<IEnumerable<T>> source;

		internal ParseQuery(Func<IEnumerable<T>> source)
		{
			this.source = source;
		}

		public ParseQuery<T> WhereEqualTo(string key, object value)
		{
			return new ParseQuery<T>(() => source().Where(o => Equals(o[key], value)));
		}

		public ParseQuery<T> OrderByDescending(string key)
		{
			return new ParseQuery<T>(() => source().OrderByDescending(o => (IComparable)o[key]));
		}

		public ParseQuery<T> Limit(int count)
		{
			return new ParseQuery<T>(() => source().Take(count));
		}

		public Task<IEnumerable<T>> FindAsync()
		{
			return Task.FromResult<IEnumerable<T>>(source().ToList());
		}
	}
}
