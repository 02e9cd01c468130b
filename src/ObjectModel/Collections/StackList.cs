using System.Collections;
using System.Collections.Generic;

namespace BRINOFEN.ObjectModel.Collections
{
    /// <summary>
    /// A stack of at most MaxCapacity items: past it, the oldest items drop off. It enumerates top
    /// first.
    /// </summary>
    public class StackList<T> : IEnumerable<T> where T : class
    {
        // The top of the stack is the end of the list.
        private List<T> items = new List<T>();
        private int maxCapacity = int.MaxValue;

        public int MaxCapacity
        {
            get { return maxCapacity; }
            set
            {
                maxCapacity = value;
                Trim();
            }
        }

        public int Count
        {
            get { return items.Count; }
        }

        /// <summary>The top item, or null when the stack is empty.</summary>
        public T Front
        {
            get { return items.Count > 0 ? items[items.Count - 1] : null; }
        }

        public void Push(T item)
        {
            items.Add(item);
            Trim();
        }

        public T Pop()
        {
            T item = Front;
            if (items.Count > 0)
                items.RemoveAt(items.Count - 1);
            return item;
        }

        public void Clear()
        {
            items.Clear();
        }

        private void Trim()
        {
            if (items.Count > maxCapacity)
                items.RemoveRange(0, items.Count - System.Math.Max(maxCapacity, 0));
        }

        public IEnumerator<T> GetEnumerator()
        {
            for (int i = items.Count - 1; i >= 0; i--)
                yield return items[i];
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
