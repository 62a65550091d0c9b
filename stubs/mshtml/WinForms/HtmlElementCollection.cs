// Stand-in for System.Windows.Forms.HtmlElementCollection, over the mshtml stand-in's engine.
// Compiled into QuadeTia from source.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace System.Windows.Forms
{
    public sealed class HtmlElementCollection : ICollection
    {
        private readonly List<HtmlElement> items;

        internal HtmlElementCollection(IEnumerable<HtmlElement> items)
        {
            this.items = items.ToList();
        }

        public int Count
        {
            get { return items.Count; }
        }

        /// <summary>
        /// Only the indexer by position is here; the WinForms class also has an indexer by name.
        /// </summary>
        public HtmlElement this[int index]
        {
            get { return items[index]; }
        }

        public HtmlElementCollection GetElementsByName(string name)
        {
            return new HtmlElementCollection(items.Where(e => string.Equals(e.Name, name, StringComparison.OrdinalIgnoreCase)));
        }

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }

        void ICollection.CopyTo(Array array, int index)
        {
            ((ICollection)items).CopyTo(array, index);
        }

        object ICollection.SyncRoot
        {
            get { return this; }
        }

        bool ICollection.IsSynchronized
        {
            get { return false; }
        }
    }
}
