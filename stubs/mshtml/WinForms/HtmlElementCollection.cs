// Stand-in for System.Windows.Forms.HtmlElementCollection, over the mshtml stand-in's engine.
// Compiled into QuadeTia from source.
using System.Collections;

namespace System.Windows.Forms
{
    public sealed class HtmlElementCollection : ICollection
    {
        public int Count
        {
            get { throw new NotImplementedException(); }
        }

        public HtmlElement this[int index]
        {
            get { throw new NotImplementedException(); }
        }

        public HtmlElementCollection GetElementsByName(string name)
        {
            throw new NotImplementedException();
        }

        public IEnumerator GetEnumerator()
        {
            throw new NotImplementedException();
        }

        void ICollection.CopyTo(Array array, int index)
        {
            throw new NotImplementedException();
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
