// Part of the mshtml stand-in's document engine (see Interfaces.cs): the node wrappers. Each
// HtmlAgilityPack node has one wrapper, whose class decides which element interfaces a cast finds
// (a TD is an HTMLTableCell, a TABLE an HTMLTable, a BODY an IHTMLBodyElement ...).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using HtmlAgilityPack;

namespace mshtml.Engine
{
    public class Node : IHTMLDOMNode
    {
        internal readonly Document Doc;
        internal readonly HtmlNode N;

        internal Node(Document doc, HtmlNode node)
        {
            Doc = doc;
            N = node;
        }

        internal static Node Create(Document doc, HtmlNode node)
        {
            if (node.NodeType != HtmlNodeType.Element)
            {
                return new Node(doc, node);
            }

            switch (node.Name)
            {
                case "body":
                    return new Body(doc, node);
                case "table":
                    return new Table(doc, node);
                case "thead":
                case "tbody":
                case "tfoot":
                    return new TableSection(doc, node);
                case "tr":
                    return new TableRow(doc, node);
                case "td":
                case "th":
                    return new TableCell(doc, node);
                case "caption":
                    return new TableCaption(doc, node);
                default:
                    return new Element(doc, node);
            }
        }

        internal Node W(HtmlNode node)
        {
            return Doc.Wrap(node);
        }

        internal void Change(Action action)
        {
            lock (Doc.SyncRoot)
            {
                Doc.BeforeChange();
                action();
                Doc.AfterChange();
            }
        }

        internal static HtmlNode NodeOf(object wrapper)
        {
            return ((Node)wrapper).N;
        }

        public int nodeType
        {
            get
            {
                switch (N.NodeType)
                {
                    case HtmlNodeType.Element:
                        return 1;
                    case HtmlNodeType.Text:
                        return 3;
                    case HtmlNodeType.Comment:
                        return 8;
                    default:
                        return 9;
                }
            }
        }

        public string nodeName
        {
            get
            {
                switch (N.NodeType)
                {
                    case HtmlNodeType.Element:
                        return N.Name.ToUpperInvariant();
                    case HtmlNodeType.Text:
                        return "#text";
                    case HtmlNodeType.Comment:
                        return "#comment";
                    default:
                        return "#document";
                }
            }
        }

        public IHTMLDOMNode parentNode
        {
            get { lock (Doc.SyncRoot) { return W(N.ParentNode); } }
        }

        public IHTMLDOMNode firstChild
        {
            get { lock (Doc.SyncRoot) { return W(N.FirstChild); } }
        }

        public IHTMLDOMNode lastChild
        {
            get { lock (Doc.SyncRoot) { return W(N.LastChild); } }
        }

        public IHTMLDOMNode previousSibling
        {
            get { lock (Doc.SyncRoot) { return W(N.PreviousSibling); } }
        }

        public IHTMLDOMNode nextSibling
        {
            get { lock (Doc.SyncRoot) { return W(N.NextSibling); } }
        }

        public bool hasChildNodes()
        {
            return N.HasChildNodes;
        }

        public object childNodes
        {
            // The list is a copy taken at the moment of the call, so nodes added or removed later
            // do not show in it. IE's childNodes collection is live and does show them. The same
            // holds for children, all, rows, tBodies and cells below.
            get { lock (Doc.SyncRoot) { return new ChildrenCollection(N.ChildNodes.Select(W).ToList()); } }
        }

        public object attributes
        {
            get { lock (Doc.SyncRoot) { return new AttributeCollection(this); } }
        }

        public IHTMLDOMNode removeChild(IHTMLDOMNode oldChild)
        {
            Change(() => N.RemoveChild(NodeOf(oldChild)));
            return oldChild;
        }

        public IHTMLDOMNode replaceChild(IHTMLDOMNode newChild, IHTMLDOMNode oldChild)
        {
            Change(() =>
            {
                var fresh = NodeOf(newChild);
                if (fresh.ParentNode != null)
                {
                    fresh.ParentNode.RemoveChild(fresh);
                }

                N.ReplaceChild(fresh, NodeOf(oldChild));
            });
            return oldChild;
        }

        public IHTMLDOMNode removeNode(bool fDeep = false)
        {
            Change(() =>
            {
                var parent = N.ParentNode;
                if (parent == null)
                {
                    return;
                }

                if (!fDeep)
                {
                    foreach (var child in N.ChildNodes.ToList())
                    {
                        N.RemoveChild(child);
                        parent.InsertBefore(child, N);
                    }
                }

                parent.RemoveChild(N);
            });
            return this;
        }
    }

    public class Element : Node, IHTMLElement
    {
        private Style styleObject;

        internal Element(Document doc, HtmlNode node)
            : base(doc, node)
        {
        }

        internal static string AttributeName(string name)
        {
            if (string.Equals(name, "className", StringComparison.OrdinalIgnoreCase))
            {
                return "class";
            }

            return string.Equals(name, "htmlFor", StringComparison.OrdinalIgnoreCase) ? "for" : name.ToLowerInvariant();
        }

        internal string GetAttr(string name)
        {
            lock (Doc.SyncRoot)
            {
                var attribute = N.Attributes[AttributeName(name)];
                return attribute == null ? null : HtmlEntity.DeEntitize(attribute.Value);
            }
        }

        internal void SetAttr(string name, string value)
        {
            Change(() =>
            {
                if (value == null)
                {
                    N.Attributes.Remove(AttributeName(name));
                }
                else
                {
                    N.SetAttributeValue(AttributeName(name), value);
                }
            });
        }

        /// <summary>
        /// lFlags is ignored, and the name is lowercased (with className and htmlFor mapped), so
        /// matching never depends on case. In IE, a flag of 1 asks for a case-sensitive match. The
        /// value is always stored as invariant-culture text.
        /// </summary>
        public void setAttribute(string strAttributeName, object AttributeValue, int lFlags = 1)
        {
            SetAttr(strAttributeName, Convert.ToString(AttributeValue, System.Globalization.CultureInfo.InvariantCulture) ?? string.Empty);
        }

        public object getAttribute(string strAttributeName, int lFlags = 0)
        {
            return GetAttr(strAttributeName);
        }

        public bool removeAttribute(string strAttributeName, int lFlags = 1)
        {
            if (GetAttr(strAttributeName) == null)
            {
                return false;
            }

            SetAttr(strAttributeName, null);
            return true;
        }

        public string className
        {
            get { return GetAttr("class"); }
            set { SetAttr("class", value); }
        }

        public string id
        {
            get { return GetAttr("id"); }
            set { SetAttr("id", value); }
        }

        public string title
        {
            get { return GetAttr("title"); }
            set { SetAttr("title", value); }
        }

        public object onclick
        {
            // The handler is kept and returned as attribute text. IE gives a function object for
            // an inline handler.
            get { return GetAttr("onclick"); }
            set { SetAttr("onclick", value == null ? null : value.ToString()); }
        }

        public string tagName
        {
            get { return N.Name.ToUpperInvariant(); }
        }

        public IHTMLElement parentElement
        {
            get
            {
                lock (Doc.SyncRoot)
                {
                    var parent = N.ParentNode;
                    return parent != null && parent.NodeType == HtmlNodeType.Element ? (IHTMLElement)W(parent) : null;
                }
            }
        }

        public IHTMLStyle style
        {
            get { return styleObject ?? (styleObject = new Style(this)); }
        }

        public object document
        {
            get { return Doc; }
        }

        public bool contains(IHTMLElement pChild)
        {
            lock (Doc.SyncRoot)
            {
                for (var node = pChild == null ? null : NodeOf(pChild); node != null; node = node.ParentNode)
                {
                    if (node == N)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        public int sourceIndex
        {
            get { lock (Doc.SyncRoot) { return Doc.AllElements(Doc.Hap.DocumentNode).IndexOf(this); } }
        }

        public string innerHTML
        {
            get { lock (Doc.SyncRoot) { return N.InnerHtml; } }
            set { Change(() => Editing.SetChildren(Doc, N, value)); }
        }

        public string outerHTML
        {
            get { lock (Doc.SyncRoot) { return N.OuterHtml; } }
            set
            {
                Change(() =>
                {
                    if (N.ParentNode == null)
                    {
                        return;
                    }

                    foreach (var child in Doc.ParseFragment(value).ChildNodes.ToList())
                    {
                        child.ParentNode.RemoveChild(child);
                        N.ParentNode.InsertBefore(child, N);
                    }

                    N.ParentNode.RemoveChild(N);
                });
            }
        }

        public string innerText
        {
            get
            {
                lock (Doc.SyncRoot)
                {
                    var layout = Doc.CurrentLayout;
                    var span = InBody ? layout.SpanOf(N) : null;
                    return span == null ? new Layout(N).Text : layout.Text.Substring(span[0], span[1] - span[0]);
                }
            }
            set { Change(() => Editing.SetChildren(Doc, N, Editing.TextToHtml(value))); }
        }

        public string outerText
        {
            get { return innerText; }
            set
            {
                Change(() =>
                {
                    if (N.ParentNode == null)
                    {
                        return;
                    }

                    foreach (var child in Doc.ParseFragment(Editing.TextToHtml(value)).ChildNodes.ToList())
                    {
                        child.ParentNode.RemoveChild(child);
                        N.ParentNode.InsertBefore(child, N);
                    }

                    N.ParentNode.RemoveChild(N);
                });
            }
        }

        public object children
        {
            get { lock (Doc.SyncRoot) { return new ElementCollection(N.ChildNodes.Where(n => n.NodeType == HtmlNodeType.Element).Select(n => (Element)W(n)).ToList()); } }
        }

        public object all
        {
            get { lock (Doc.SyncRoot) { return new ElementCollection(Doc.AllElements(N)); } }
        }

        internal bool InBody
        {
            get
            {
                for (var node = N; node != null; node = node.ParentNode)
                {
                    if (node == Doc.BodyNode)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        internal List<HtmlNode> ChildElements(params string[] names)
        {
            return N.ChildNodes.Where(n => n.NodeType == HtmlNodeType.Element && names.Contains(n.Name)).ToList();
        }

        internal int IntAttr(string name, int fallback)
        {
            int value;
            return int.TryParse(GetAttr(name), out value) ? value : fallback;
        }
    }

    public sealed class Body : Element, IHTMLBodyElement
    {
        internal Body(Document doc, HtmlNode node)
            : base(doc, node)
        {
        }

        public IHTMLTxtRange createTextRange()
        {
            lock (Doc.SyncRoot)
            {
                return new TextRange(Doc, 0, Doc.CurrentLayout.Length);
            }
        }
    }

    public sealed class Table : Element, HTMLTable
    {
        internal Table(Document doc, HtmlNode node)
            : base(doc, node)
        {
        }

        internal List<HtmlNode> Rows()
        {
            var rows = new List<HtmlNode>();
            foreach (var child in N.ChildNodes)
            {
                if (child.Name == "tr")
                {
                    rows.Add(child);
                }
                else if (child.Name == "thead" || child.Name == "tbody" || child.Name == "tfoot")
                {
                    rows.AddRange(child.ChildNodes.Where(n => n.Name == "tr"));
                }
            }

            return rows;
        }

        public object border
        {
            get { return GetAttr("border"); }
            set { SetAttr("border", value == null ? null : value.ToString()); }
        }

        public object cellSpacing
        {
            get { return GetAttr("cellspacing"); }
            set { SetAttr("cellspacing", value == null ? null : value.ToString()); }
        }

        public object cellPadding
        {
            get { return GetAttr("cellpadding"); }
            set { SetAttr("cellpadding", value == null ? null : value.ToString()); }
        }

        public string background
        {
            get { return GetAttr("background"); }
            set { SetAttr("background", value); }
        }

        public string summary
        {
            get { return GetAttr("summary"); }
            set { SetAttr("summary", value); }
        }

        public IHTMLElementCollection rows
        {
            get { lock (Doc.SyncRoot) { return new ElementCollection(Rows().Select(n => (Element)W(n)).ToList()); } }
        }

        public IHTMLTableSection tHead
        {
            get { lock (Doc.SyncRoot) { return (IHTMLTableSection)W(ChildElements("thead").FirstOrDefault()); } }
        }

        public IHTMLElementCollection tBodies
        {
            get { lock (Doc.SyncRoot) { return new ElementCollection(ChildElements("tbody").Select(n => (Element)W(n)).ToList()); } }
        }

        public IHTMLTableCaption caption
        {
            get { lock (Doc.SyncRoot) { return (IHTMLTableCaption)W(ChildElements("caption").FirstOrDefault()); } }
        }

        public IHTMLTableCaption createCaption()
        {
            lock (Doc.SyncRoot)
            {
                var existing = caption;
                if (existing != null)
                {
                    return existing;
                }

                var node = Doc.Hap.CreateElement("caption");
                Change(() => N.PrependChild(node));
                return (IHTMLTableCaption)W(node);
            }
        }

        public void deleteCaption()
        {
            var node = ChildElements("caption").FirstOrDefault();
            if (node != null)
            {
                Change(() => N.RemoveChild(node));
            }
        }

        public object insertRow(int index = -1)
        {
            lock (Doc.SyncRoot)
            {
                var rowsNow = Rows();
                var row = Doc.Hap.CreateElement("tr");
                Change(() =>
                {
                    if (index >= 0 && index < rowsNow.Count)
                    {
                        rowsNow[index].ParentNode.InsertBefore(row, rowsNow[index]);
                    }
                    else if (rowsNow.Count > 0)
                    {
                        rowsNow[rowsNow.Count - 1].ParentNode.AppendChild(row);
                    }
                    else
                    {
                        var section = ChildElements("tbody").LastOrDefault();
                        if (section == null)
                        {
                            section = N.AppendChild(Doc.Hap.CreateElement("tbody"));
                        }

                        section.AppendChild(row);
                    }
                });
                return W(row);
            }
        }

        public void deleteRow(int index = -1)
        {
            lock (Doc.SyncRoot)
            {
                var rowsNow = Rows();
                if (index < 0)
                {
                    index = rowsNow.Count - 1;
                }

                if (index >= 0 && index < rowsNow.Count)
                {
                    Change(() => rowsNow[index].ParentNode.RemoveChild(rowsNow[index]));
                }
            }
        }
    }

    public sealed class TableSection : Element, IHTMLTableSection
    {
        internal TableSection(Document doc, HtmlNode node)
            : base(doc, node)
        {
        }

        public IHTMLElementCollection rows
        {
            get { lock (Doc.SyncRoot) { return new ElementCollection(ChildElements("tr").Select(n => (Element)W(n)).ToList()); } }
        }
    }

    public sealed class TableCaption : Element, IHTMLTableCaption
    {
        internal TableCaption(Document doc, HtmlNode node)
            : base(doc, node)
        {
        }
    }

    public sealed class TableRow : Element, HTMLTableRow
    {
        internal TableRow(Document doc, HtmlNode node)
            : base(doc, node)
        {
        }

        public int rowIndex
        {
            get
            {
                lock (Doc.SyncRoot)
                {
                    var table = N.Ancestors("table").FirstOrDefault();
                    return table == null ? -1 : ((Table)W(table)).Rows().IndexOf(N);
                }
            }
        }

        public IHTMLElementCollection cells
        {
            get { lock (Doc.SyncRoot) { return new ElementCollection(ChildElements("td", "th").Select(n => (Element)W(n)).ToList()); } }
        }

        public object insertCell(int index = -1)
        {
            lock (Doc.SyncRoot)
            {
                var cellsNow = ChildElements("td", "th");
                var cell = Doc.Hap.CreateElement("td");
                Change(() =>
                {
                    if (index >= 0 && index < cellsNow.Count)
                    {
                        N.InsertBefore(cell, cellsNow[index]);
                    }
                    else
                    {
                        N.AppendChild(cell);
                    }
                });
                return W(cell);
            }
        }

        public void deleteCell(int index = -1)
        {
            lock (Doc.SyncRoot)
            {
                var cellsNow = ChildElements("td", "th");
                if (index < 0)
                {
                    index = cellsNow.Count - 1;
                }

                if (index >= 0 && index < cellsNow.Count)
                {
                    Change(() => N.RemoveChild(cellsNow[index]));
                }
            }
        }
    }

    public sealed class TableCell : Element, HTMLTableCell
    {
        internal TableCell(Document doc, HtmlNode node)
            : base(doc, node)
        {
        }

        public int rowSpan
        {
            get { return Math.Max(1, IntAttr("rowspan", 1)); }
            set { SetAttr("rowspan", value > 1 ? value.ToString() : null); }
        }

        public int colSpan
        {
            get { return Math.Max(1, IntAttr("colspan", 1)); }
            set { SetAttr("colspan", value > 1 ? value.ToString() : null); }
        }

        public bool noWrap
        {
            get { return GetAttr("nowrap") != null; }
            set { SetAttr("nowrap", value ? "nowrap" : null); }
        }

        public int cellIndex
        {
            get
            {
                lock (Doc.SyncRoot)
                {
                    var row = N.ParentNode;
                    return row == null ? -1 : row.ChildNodes.Where(n => n.Name == "td" || n.Name == "th").ToList().IndexOf(N);
                }
            }
        }
    }

    public sealed class ElementCollection : IHTMLElementCollection
    {
        private readonly List<Element> items;

        internal ElementCollection(List<Element> items)
        {
            this.items = items;
        }

        public int length
        {
            get { return items.Count; }
        }

        public object item(object name = null, object index = null)
        {
            if (name is int || name is short || name is long)
            {
                int position = Convert.ToInt32(name);
                return position >= 0 && position < items.Count ? items[position] : null;
            }

            var key = name as string;
            if (key == null)
            {
                return null;
            }

            // With a string name and no index, this stub returns only the first element whose id
            // or name matches. IE returns a collection of all matches when more than one element
            // has that name.
            var matches = items.Where(e => string.Equals(e.GetAttr("id"), key, StringComparison.OrdinalIgnoreCase) || string.Equals(e.GetAttr("name"), key, StringComparison.OrdinalIgnoreCase)).ToList();
            int nth = index is int ? (int)index : 0;
            return nth >= 0 && nth < matches.Count ? matches[nth] : null;
        }

        public object tags(object tagName)
        {
            string name = Convert.ToString(tagName);
            return new ElementCollection(items.Where(e => string.Equals(e.N.Name, name, StringComparison.OrdinalIgnoreCase)).ToList());
        }

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }

    public sealed class ChildrenCollection : IHTMLDOMChildrenCollection
    {
        private readonly List<Node> items;

        internal ChildrenCollection(List<Node> items)
        {
            this.items = items;
        }

        public int length
        {
            get { return items.Count; }
        }

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }

    public sealed class AttributeCollection : IHTMLAttributeCollection
    {
        private readonly List<DomAttribute> items;

        internal AttributeCollection(Node owner)
        {
            items = owner.N.Attributes.Select(a => new DomAttribute(owner as Element, a.Name)).ToList();
        }

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }

    public sealed class DomAttribute : IHTMLDOMAttribute
    {
        private readonly Element owner;

        internal DomAttribute(Element owner, string name)
        {
            this.owner = owner;
            nodeName = name;
        }

        public string nodeName { get; }

        public object nodeValue
        {
            get { return owner.GetAttr(nodeName); }
            set { owner.setAttribute(nodeName, value); }
        }

        public bool specified
        {
            // This is true here for every attribute, because the collection is built only from
            // attributes present in the markup. IE's attributes collection in older document modes
            // also lists unset attributes, with specified false.
            get { return true; }
        }
    }
}
