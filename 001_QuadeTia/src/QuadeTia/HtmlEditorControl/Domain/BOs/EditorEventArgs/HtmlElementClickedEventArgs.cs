using System;
using System.Windows.Forms;

namespace QuadeTia.HtmlEditorControl.Domain.BOs.EditorEventArgs
{
    /// <summary>
    /// Represents the HtmlElementClickedEventArgs event class.
    /// </summary>
    public class HtmlElementClickedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the type of the Html Element which was clicked.
        /// </summary>
        public HtmlElementTypes ElementType { get; private set; }

        /// <summary>
        /// Gets the Clicked HTML Element.
        /// </summary>
        public HtmlElement ClickedElement { get; private set; }

        /// <summary>
        /// Gets the event args data of the HTML Element passed to the Event Handler.
        /// </summary>
        public HtmlElementEventArgs EventData { get; private set; }

        /// <summary>
        /// Creates an instance of the <see cref="HtmlElementClickedEventArgs"/> class.
        /// </summary>
        /// <param name="element">The HTML element which triggered the event.</param>
        /// <param name="eventData">The event data.</param>
        public HtmlElementClickedEventArgs(HtmlElement element, HtmlElementEventArgs eventData)
        {
            // The element is used without a null check, so a null element throws when its tag name
            // is read below.
            this.ClickedElement = element;
            this.EventData = eventData;

            // Tag names are compared ignoring case, since the browser may report them in upper
            // case.
            if (element.TagName.Equals("a", StringComparison.OrdinalIgnoreCase))
            {
                ElementType = HtmlElementTypes.Hyperlink;
            }
            else if (element.TagName.Equals("img", StringComparison.OrdinalIgnoreCase))
            {
                ElementType = HtmlElementTypes.Image;
            }
            else if (element.TagName.Equals("table", StringComparison.OrdinalIgnoreCase))
            {
                ElementType = HtmlElementTypes.Table;
            }
            else if (element.TagName.Equals("p", StringComparison.OrdinalIgnoreCase))
            {
                ElementType = HtmlElementTypes.Paragraph;
            }
            else if (element.TagName.Equals("span", StringComparison.OrdinalIgnoreCase))
            {
                ElementType = HtmlElementTypes.Span;
            }
            else if (element.TagName.Equals("div", StringComparison.OrdinalIgnoreCase))
            {
                ElementType = HtmlElementTypes.Div;
            }
            else if (element.TagName.Equals("input", StringComparison.OrdinalIgnoreCase))
            {
                ElementType = HtmlElementTypes.Input;
            }
            else
            {
                // Any tag not listed above, including other form controls, is reported as Other.
                ElementType = HtmlElementTypes.Other;
            }
        }
    }
}
