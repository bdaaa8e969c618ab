using System.Collections.Generic;

namespace AnimationEngine
{
	/// <summary>
	/// Reuses objects; callers initialize what they take.
	/// </summary>
	internal class Pool<T> where T : new()
	{
		private Stack<T> items = new Stack<T>();

		/// <summary>
		/// Takes a pooled object, or a new one when the pool is empty.
		/// </summary>
		internal T Take()
		{
			return items.Count > 0 ? items.Pop() : new T();
		}

		internal void Return(T item)
		{
			items.Push(item);
		}

		/// <summary>
		/// A new object that does not come from the pool.
		/// </summary>
		internal T CreateNew()
		{
			return new T();
		}
	}
}
