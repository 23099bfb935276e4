/*
 * Two-key table that maps each (key1, key2) pair to a collection of values. It is stored as a
 * dictionary of rows, and each row is a MultiDictionary keyed by key2. Add creates a row when one
 * is needed. ContainsFull checks that both keys exist before it reads, because the indexer throws
 * for an absent key1 or key2.
 */
using System.Collections.Generic;

namespace Cydelor.Collections
{
	/// <summary>
	/// A 2D structure that supports indexing by one of two keys
	/// The key ranges are used to determine storage dimensions
	/// </summary>
	public class CrossTable<K1, K2, V>
	{
		readonly IDictionary<K1, MultiDictionary<K2, V>> rows;

		public ICollection<V> this[K1 key1, K2 key2]
		{
			get
			{
				return rows[key1][key2];
			}
		}

		public CrossTable()
		{
			this.rows = new Dictionary<K1, MultiDictionary<K2, V>>();
		}

		/// <summary>
		/// Creates one empty row per key1, sized for keys2.Count. It adds no key2 entries, so
		/// ContainsKey stays false until Add is called.
		/// </summary>
		public CrossTable(ICollection<K1> keys1, ICollection<K2> keys2)
		{
			this.rows = new Dictionary<K1, MultiDictionary<K2, V>>(keys1.Count);
			foreach (var key1 in keys1)
				rows.Add(key1, new MultiDictionary<K2, V>(keys2.Count));
		}

		public void Add(K1 key1, K2 key2, V value)
		{
			if (rows.ContainsKey(key1) == false)
				rows.Add(key1, new MultiDictionary<K2, V>());

			rows[key1].Add(key2, value);
		}

		public bool ContainsKey(K1 key1, K2 key2)
		{
			if (rows.ContainsKey(key1) == false)
				return false;

			if (rows[key1].ContainsKey(key2) == false)
				return false;

			return true;
		}

		public bool ContainsFull(K1 key1, K2 key2, V value)
		{
			if (ContainsKey(key1, key2) == false)
				return false;

			return this[key1, key2].Contains(value);
		}
	}
}
