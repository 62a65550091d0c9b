/*
 * Holds the attributes of one HtmlNode in two structures. An ordered list serves enumeration,
 * positional access and the name searches, and a dictionary keyed by attribute name serves the
 * string indexer. AppendAttribute, IList.Insert and IList.RemoveAt update both structures and set
 * the owner's bool_0 and bool_1 flags; the first two also set the attribute's OwnerNode. Name
 * lookups lowercase their argument, whereas stored names come from HtmlAttribute.Name as given.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using QuadeTia.HtmlEditorControl.FrameworkExtensions.HtmlAgilityPack;
using App.SpanCleanup;

namespace EditorDefaults
{
    public class HtmlAttributeCollection : IEnumerable<HtmlAttribute>, IEnumerable, IList<HtmlAttribute>, ICollection<HtmlAttribute>
    {
        private readonly HtmlNode ownerNode;

        /// <summary>
        /// Holds one attribute per key while the list may hold several; appending "class" twice
        /// leaves two list entries, with the dictionary pointing at the second.
        /// </summary>
        internal readonly Dictionary<string, HtmlAttribute> attributesByName = new Dictionary<string, HtmlAttribute>();

        private readonly List<HtmlAttribute> attributes = new List<HtmlAttribute>();

        internal HtmlAttributeCollection(HtmlNode ownernode)
        {
            ownerNode = ownernode;
        }

        /// <summary>
        /// Lookup lowercases the name, throws on null and returns null when absent. The setter
        /// ignores the name and appends the value through AppendAttribute.
        /// </summary>
        public HtmlAttribute this[string name]
        {
            get
            {
                if (name == null)
                {
                    throw new ArgumentNullException("name");
                }
                if (!attributesByName.ContainsKey(name.ToLower()))
                {
                    return null;
                }
                return attributesByName[name.ToLower()];
            }
            set
            {
                AppendAttribute(value);
            }
        }

        int ICollection<HtmlAttribute>.Count => attributes.Count;

        bool ICollection<HtmlAttribute>.IsReadOnly => false;

        HtmlAttribute IList<HtmlAttribute>.this[int index]
        {
            get
            {
                return attributes[index];
            }
            set
            {
                attributes[index] = value;
            }
        }

        public void Add(HtmlAttribute item)
        {
            AppendAttribute(item);
        }

        void ICollection<HtmlAttribute>.Clear()
        {
            attributes.Clear();
        }

        bool ICollection<HtmlAttribute>.Contains(HtmlAttribute item)
        {
            return attributes.Contains(item);
        }

        void ICollection<HtmlAttribute>.CopyTo(HtmlAttribute[] array, int arrayIndex)
        {
            attributes.CopyTo(array, arrayIndex);
        }

        IEnumerator<HtmlAttribute> IEnumerable<HtmlAttribute>.GetEnumerator()
        {
            return attributes.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return attributes.GetEnumerator();
        }

        int IList<HtmlAttribute>.IndexOf(HtmlAttribute item)
        {
            return attributes.IndexOf(item);
        }

        /// <summary>
        /// Same bookkeeping as AppendAttribute but at a position; index may equal Count, which
        /// places the item last.
        /// </summary>
        void IList<HtmlAttribute>.Insert(int index, HtmlAttribute item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            attributesByName[item.Name] = item;
            item.OwnerNode = ownerNode;
            attributes.Insert(index, item);
            ownerNode.bool_0 = true;
            ownerNode.bool_1 = true;
        }

        bool ICollection<HtmlAttribute>.Remove(HtmlAttribute item)
        {
            return attributes.Remove(item);
        }

        /// <summary>
        /// The attribute is read first so its name key can be dropped from the dictionary; an index
        /// outside the list throws before anything changes.
        /// </summary>
        void IList<HtmlAttribute>.RemoveAt(int index)
        {
            HtmlAttribute attribute = attributes[index];
            attributesByName.Remove(attribute.Name);
            attributes.RemoveAt(index);
            ownerNode.bool_0 = true;
            ownerNode.bool_1 = true;
        }

        public void SetAttribute(string name, string value)
        {
            AppendNewAttribute(name, value);
        }

        /// <summary>
        /// Existing attributes with the same name are kept; the new one is added to the end of the
        /// list and replaces the dictionary entry.
        /// </summary>
        public HtmlAttribute AppendAttribute(HtmlAttribute newAttribute)
        {
            if (newAttribute == null)
            {
                throw new ArgumentNullException("newAttribute");
            }
            attributesByName[newAttribute.Name] = newAttribute;
            newAttribute.OwnerNode = ownerNode;
            attributes.Add(newAttribute);
            ownerNode.bool_0 = true;
            ownerNode.bool_1 = true;
            return newAttribute;
        }

        public HtmlAttribute AppendNewAttribute(string name)
        {
            // The attribute returned by the owner document's method_0 is appended like any other.
            HtmlAttribute attribute = ownerNode.OwnerDocument.method_0(name);
            return AppendAttribute(attribute);
        }

        public HtmlAttribute AppendNewAttribute(string name, string value)
        {
            HtmlAttribute attribute = ownerNode.OwnerDocument.method_1(name, value);
            return AppendAttribute(attribute);
        }

        /// <summary>
        /// Compares case-insensitively, unlike the other name searches. A stored "Class" makes
        /// HasAttribute("class") true, but IndexOfAttributeByName("class") returns -1.
        /// </summary>
        public bool HasAttribute(string name)
        {
            for (int i = 0; i < attributes.Count; i++)
            {
                if (attributes[i].Name.Equals(name, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Routed through IList.Insert at 0, so it gets the same null check, dictionary update and
        /// owner flags.
        /// </summary>
        public HtmlAttribute PrependAttribute(HtmlAttribute newAttribute)
        {
            ((IList<HtmlAttribute>)this).Insert(0, newAttribute);
            return newAttribute;
        }

        /// <summary>
        /// Matches by reference, not by name; an attribute not in the list throws
        /// IndexOutOfRangeException.
        /// </summary>
        public void RemoveAttribute(HtmlAttribute attribute)
        {
            if (attribute == null)
            {
                throw new ArgumentNullException("attribute");
            }
            int index = IndexOfAttribute(attribute);
            if (index == -1)
            {
                throw new IndexOutOfRangeException();
            }
            ((IList<HtmlAttribute>)this).RemoveAt(index);
        }

        public void RemoveAttributesByName(string name)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }
            string lowerName = name.ToLower();
            for (int i = 0; i < attributes.Count; i++)
            {
                HtmlAttribute attribute = attributes[i];
                if (attribute.Name == lowerName)
                {
                    ((IList<HtmlAttribute>)this).RemoveAt(i);
                    // RemoveAt shifts later items down, so i is stepped back to recheck the same
                    // slot. For "a","a","b", both "a" entries are removed.
                    i--;
                }
            }
        }

        /// <summary>
        /// Clears both structures and marks the owner through bool_0 and bool_1; ResetCollection
        /// below clears them without touching the owner.
        /// </summary>
        public void ClearAttributes()
        {
            attributesByName.Clear();
            attributes.Clear();
            ownerNode.bool_0 = true;
            ownerNode.bool_1 = true;
        }

        /// <summary>
        /// An iterator, so nothing runs until enumeration starts; a null attributeName throws only
        /// then.
        /// </summary>
        public IEnumerable<HtmlAttribute> GetAttributesByName(string attributeName)
        {
            string lowerName = attributeName.ToLower();
            for (int index = 0; index < attributes.Count; index++)
            {
                if (attributes[index].Name.Equals(lowerName))
                {
                    yield return attributes[index];
                }
            }
        }

        /// <summary>
        /// Calls each attribute's method_1 in list order.
        /// </summary>
        public void RefreshAttributes()
        {
            foreach (HtmlAttribute item in attributes)
            {
                item.method_1();
            }
        }

        internal void ResetCollection()
        {
            attributesByName.Clear();
            attributes.Clear();
        }

        private int IndexOfAttribute(HtmlAttribute attribute)
        {
            if (attribute == null)
            {
                throw new ArgumentNullException("attribute");
            }
            for (int i = 0; i < attributes.Count; i++)
            {
                if (attributes[i] == attribute)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Exact comparison against the lowercased name; returns the first match or -1.
        /// </summary>
        internal int IndexOfAttributeByName(string name)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }
            string lowerName = name.ToLower();
            for (int i = 0; i < attributes.Count; i++)
            {
                if (attributes[i].Name == lowerName)
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
