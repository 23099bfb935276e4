using System.Collections;
using System.Collections.Generic;

namespace Cydelor.Collections
{
	/// <summary>
	/// A dictionary that supports multiple values (nodes) per key.
	/// </summary>
	/// <typeparam name="K">Key type</typeparam>
	/// <typeparam name="V">Value type</typeparam>
	public class MultiDictionary<K, V> : IEnumerable<KeyValuePair<K, V>>
	{
		/// <summary>
		/// The underlying dictionary of collections
		/// </summary>
		readonly Dictionary<K, ICollection<V>> dictionary;

		/// <summary>
		/// Gets all values associated with a particular key
		/// </summary>
		public ICollection<V> this[K key]
		{
			get
			{
				// Returns the live per-key collection, so changes made through it alter the stored
				// values.
				return dictionary[key];
			}
		}

		/// <summary>
		/// Builds a new view per call that reads the current keys; nothing is copied.
		/// </summary>
		public MultiKeyCollection Keys { get { return new MultiKeyCollection(this); } }

		public MultiValueCollection Values { get { return new MultiValueCollection(this); } }

		public class MultiKeyCollection : IEnumerable<K>
		{
			readonly MultiDictionary<K, V> multiDictionary;

			public MultiKeyCollection(MultiDictionary<K, V> multiDictionary)
			{
				this.multiDictionary = multiDictionary;
			}

			public IEnumerator<K> GetEnumerator()
			{
				foreach (K key in multiDictionary.dictionary.Keys)
					yield return key;
			}

			IEnumerator IEnumerable.GetEnumerator()
			{
				return this.GetEnumerator();
			}
		}

		public class MultiValueCollection : IEnumerable<V>
		{
			readonly MultiDictionary<K, V> multiDictionary;

			public MultiValueCollection(MultiDictionary<K, V> multiDictionary)
			{
				this.multiDictionary = multiDictionary;
			}

			public IEnumerator<V> GetEnumerator()
			{
				// Flattens all per-key lists, so a value stored twice is yielded twice.
				foreach (ICollection<V> valueCollection in multiDictionary.dictionary.Values)
				{
					foreach (V value in valueCollection)
						yield return value;
				}
			}

			IEnumerator IEnumerable.GetEnumerator()
			{
				return this.GetEnumerator();
			}
		}

		public MultiDictionary()
		{
			this.dictionary = new Dictionary<K, ICollection<V>>();
		}

		/// <summary>
		/// Initializes a new instance of
		/// the <see cref="MultiDictionary&lt;K, V&gt;"/> class.
		/// </summary>
		/// <param name="capacity">
		/// The key capacity
		/// </param>
		public MultiDictionary(int capacity)
		{
			// The capacity pre-sizes the keys only, not the per-key value lists.
			this.dictionary = new Dictionary<K, ICollection<V>>(capacity);
		}

		/// <summary>
		/// Adds an element using the specified key.
		/// If the dictionary does not yet contain the key,
		/// a new node is created first.
		/// </summary>
		/// <param name="key">
		/// The key under which to insert the node.
		/// </param>
		/// <param name="value">
		/// The value to insert on the node.
		/// </param>
		public void Add(K key, V value)
		{
			if (dictionary.ContainsKey(key) == false)
			{
				// Linked lists allow duplicate values under one key.
				dictionary.Add(key, new LinkedList<V>());
			}

			dictionary[key].Add(value);
		}

		/// <summary>
		/// Determines whether the dictionary contains the specified key
		/// </summary>
		/// <returns>
		/// True if dictionary contains specified key; otherwise, false.
		/// </returns>
		/// <param name="key">
		/// The key to locate in the dictionary
		/// </param>
		public bool ContainsKey(K key)
		{
			return dictionary.ContainsKey(key);
		}

		/// <summary>
		/// Removes the node with the specified key and node value
		/// </summary>
		/// <param name="key">
		/// The key that contains the node.
		/// </param>
		/// <param name="value">
		/// The value of the node to remove.
		/// </param>
		public void Remove(K key, V value)
		{
			// Throws if the key is absent; removes only the first equal value.
			dictionary[key].Remove(value);
			// Emptied keys are dropped, so Remove never leaves a key with no values.
			if (dictionary[key].Count == 0)
				dictionary.Remove(key);
		}

		/// <summary>
		/// Adding or removing while enumerating throws InvalidOperationException from the
		/// underlying collections.
		/// </summary>
		public IEnumerator<KeyValuePair<K, V>> GetEnumerator()
		{
			foreach (K key in Keys)
			{
				foreach (V value in this[key])
				{
					yield return new KeyValuePair<K, V>(key, value);
				}
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}
	}
}
