// Stand-in for the mshtml interop assembly (Internet Explorer's MSHTML engine), which exists only
// on Windows. It declares the interfaces and coclass-style types that QuadeTia uses, with the
// members it calls, under the interop's names and signatures. The document engine behind them is
// in Engine/ (over an HtmlAgilityPack DOM); there is no layout or rendering engine.
using System.Collections;

namespace mshtml
{
    /// <summary>
    /// This declares only a subset of the interop's IHTMLDocument2, which also has members such as
    /// title, URL, forms and images. None of these interfaces carry the interop's COM import
    /// attributes.
    /// </summary>
    public interface IHTMLDocument2
    {
        IHTMLElementCollection all { get; }
        IHTMLElement body { get; }
        string charset { get; set; }
        string designMode { get; set; }
        IHTMLSelectionObject selection { get; }
        void write(params object[] psarray);
        void close();
        IHTMLElement createElement(string eTag);
        IHTMLElement elementFromPoint(int x, int y);
        bool execCommand(string cmdID, bool showUI = false, object value = null);
        bool queryCommandEnabled(string cmdID);
        bool queryCommandState(string cmdID);
        object queryCommandValue(string cmdID);
    }

    public interface IHTMLElement
    {
        void setAttribute(string strAttributeName, object AttributeValue, int lFlags = 1);
        object getAttribute(string strAttributeName, int lFlags = 0);
        bool removeAttribute(string strAttributeName, int lFlags = 1);
        string className { get; set; }
        string id { get; set; }
        string tagName { get; }
        IHTMLElement parentElement { get; }
        IHTMLStyle style { get; }
        object onclick { get; set; }
        object document { get; }
        string title { get; set; }
        bool contains(IHTMLElement pChild);
        int sourceIndex { get; }
        string innerHTML { get; set; }
        string innerText { get; set; }
        string outerHTML { get; set; }
        string outerText { get; set; }
        object children { get; }
        object all { get; }
    }

    public interface IHTMLDOMNode
    {
        int nodeType { get; }
        IHTMLDOMNode parentNode { get; }
        bool hasChildNodes();
        object childNodes { get; }
        object attributes { get; }
        IHTMLDOMNode removeChild(IHTMLDOMNode oldChild);
        IHTMLDOMNode replaceChild(IHTMLDOMNode newChild, IHTMLDOMNode oldChild);
        IHTMLDOMNode removeNode(bool fDeep = false);
        string nodeName { get; }
        IHTMLDOMNode firstChild { get; }
        IHTMLDOMNode lastChild { get; }
        IHTMLDOMNode previousSibling { get; }
        IHTMLDOMNode nextSibling { get; }
    }

    public interface IHTMLDOMAttribute
    {
        string nodeName { get; }
        object nodeValue { get; set; }
        bool specified { get; }
    }

    /// <summary>
    /// This is empty here and can only be enumerated. The interop's IHTMLAttributeCollection also
    /// has length and item.
    /// </summary>
    public interface IHTMLAttributeCollection : IEnumerable
    {
    }

    public interface IHTMLDOMChildrenCollection : IEnumerable
    {
        int length { get; }
    }

    public interface IHTMLElementCollection : IEnumerable
    {
        int length { get; }
        object item(object name = null, object index = null);
        object tags(object tagName);
    }

    public interface IHTMLBodyElement
    {
        IHTMLTxtRange createTextRange();
    }

    public interface IHTMLSelectionObject
    {
        object createRange();
        void empty();
        string type { get; }
    }

    /// <summary>
    /// Only commonParentElement is declared. The interop's IHTMLControlRange also has length, item,
    /// add, remove and select, among others.
    /// </summary>
    public interface IHTMLControlRange
    {
        IHTMLElement commonParentElement();
    }

    public interface IHTMLTxtRange
    {
        string htmlText { get; }
        string text { get; set; }
        IHTMLElement parentElement();
        IHTMLTxtRange duplicate();
        bool isEqual(IHTMLTxtRange Range);
        void scrollIntoView(bool fStart = true);
        void collapse(bool Start = true);
        int move(string Unit, int Count = 1);
        int moveStart(string Unit, int Count = 1);
        int moveEnd(string Unit, int Count = 1);
        void select();
        void pasteHTML(string html);
        void moveToElementText(IHTMLElement element);
        void setEndPoint(string how, IHTMLTxtRange SourceRange);
        int compareEndPoints(string how, IHTMLTxtRange SourceRange);
        bool findText(string String, int count = 1073741823, int Flags = 0);
    }

    public interface IHTMLStyle
    {
        string fontFamily { get; set; }
        object fontSize { get; set; }
        object color { get; set; }
        object backgroundColor { get; set; }
        object verticalAlign { get; set; }
        string textAlign { get; set; }
        string padding { get; set; }
        string borderColor { get; set; }
        object borderTopColor { get; set; }
        object borderRightColor { get; set; }
        object borderBottomColor { get; set; }
        object borderLeftColor { get; set; }
        string borderWidth { get; set; }
        object borderTopWidth { get; set; }
        object borderRightWidth { get; set; }
        object borderBottomWidth { get; set; }
        object borderLeftWidth { get; set; }
        string borderStyle { get; set; }
        string borderTopStyle { get; set; }
        string borderRightStyle { get; set; }
        string borderBottomStyle { get; set; }
        string borderLeftStyle { get; set; }
        object width { get; set; }
        object height { get; set; }
        string cssText { get; set; }
        bool removeAttribute(string strAttributeName, int lFlags = 1);
    }

    public interface IHTMLTable
    {
        object border { get; set; }
        object cellSpacing { get; set; }
        object cellPadding { get; set; }
        string background { get; set; }
        IHTMLElementCollection rows { get; }
        IHTMLTableSection tHead { get; }
        IHTMLElementCollection tBodies { get; }
        IHTMLTableCaption caption { get; }
        IHTMLTableCaption createCaption();
        void deleteCaption();
        object insertRow(int index = -1);
        void deleteRow(int index = -1);
    }

    public interface IHTMLTable3
    {
        string summary { get; set; }
    }

    public interface IHTMLTableSection
    {
        IHTMLElementCollection rows { get; }
    }

    /// <summary>
    /// This is empty here. The interop's IHTMLTableCaption has align and vAlign.
    /// </summary>
    public interface IHTMLTableCaption
    {
    }

    public interface IHTMLTableRow
    {
        int rowIndex { get; }
        IHTMLElementCollection cells { get; }
        object insertCell(int index = -1);
        void deleteCell(int index = -1);
    }

    public interface IHTMLTableCell
    {
        int rowSpan { get; set; }
        int colSpan { get; set; }
        bool noWrap { get; set; }
        int cellIndex { get; }
    }

    // Coclass-style types: in the interop these combine the members of all the interfaces of the
    // element; here they inherit them.
    public interface DispHTMLTable : IHTMLTable, IHTMLTable3, IHTMLElement, IHTMLDOMNode
    {
    }

    public interface HTMLTable : DispHTMLTable
    {
    }

    public interface HTMLTableRow : IHTMLTableRow, IHTMLElement, IHTMLDOMNode
    {
    }

    public interface HTMLTableCell : IHTMLTableCell, IHTMLElement, IHTMLDOMNode
    {
    }

    // The caret of a document: its document object implements IDisplayServices (QuadeTia's
    // CaretManipulator hides, shows and locates the caret through it).
    public interface IDisplayServices
    {
        /// <summary>
        /// Only GetCaret is declared. The interop's IDisplayServices also has methods such as
        /// CreateDisplayPointer.
        /// </summary>
        void GetCaret(out IHTMLCaret ppCaret);
    }

    /// <summary>
    /// Only Show, Hide and GetLocation are declared. The interop's IHTMLCaret also has IsVisible,
    /// InsertText, ScrollIntoView and the MoveCaretTo methods.
    /// </summary>
    public interface IHTMLCaret
    {
        void Show(int fScrollIntoView);
        void Hide();
        void GetLocation(out tagPOINT pPoint, int fTranslate);
    }

    public struct tagPOINT
    {
        public int x;
        public int y;
    }
}
