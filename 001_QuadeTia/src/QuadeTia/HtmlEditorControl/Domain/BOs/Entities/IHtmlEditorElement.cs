using System;
using mshtml;

namespace QuadeTia.HtmlEditorControl.Domain.BOs.Entities
{
    /// <summary>
    /// Marked non-CLS-compliant because it exposes the MSHTML IHTMLElement COM interface.
    /// </summary>
    [CLSCompliant(false)]
    public interface IHtmlEditorElement
    {
        IHTMLElement TheActiveHTMLElement { get; set; }

        /// <summary>
        /// Expected to refresh TheActiveHTMLElement from the current selection; the other
        /// properties read and write through that element.
        /// </summary>
        void UpdateTheActiveHtmlElement();

        string ID { get; set; }

        string Name { get; set; }

        string CSSStyle { get; set; }

        string CSSClassName { get; set; }

        string OnClickJavascript { get; set; }
        /// <summary>
        /// Notes: not all elements support this property: image sub element for anchor.
        /// </summary>
        string Title { get; set; }

        string ToHtmlString();
    }
}
