namespace QuadeTia.HtmlEditorControl.FrameworkExtensions.HtmlAgilityPack
{

    /// <summary>
    /// Represents element behaviors.
    /// </summary>
    [System.Flags]
    public enum HtmlElementFlag
    {
        /// <summary>
        /// The element is a text element.
        /// </summary>
        CData = 0x0001,
        /// <summary>
        /// The element is an empty element.
        /// </summary>
        Empty = 0x0002,
        /// <summary>
        /// The element is an element that must not be automatically closed, like &lt;td&gt;.
        /// </summary>
        Closed = 0x0004,
        /// <summary>
        /// The element is an element that can overlap, like &lt;a&gt;.
        /// </summary>
        CanOverlap = 0x0008,
    }
}
