using QuadeTia.HtmlEditorControl.FrameworkExtensions.HtmlAgilityPack;

namespace App.TableCellStyles
{
    // making inner html display map to outer html. Needed for editor

    public class HtmlTextNode : HtmlNode
    {
        /// <summary>
        /// Null until InnerHtml or Text is set; while null, OuterHtml and Text fall back to the
        /// base node's output.
        /// </summary>
        private string _originalText;
        
        /// <summary>
        /// Initializes HtmlTextNode, a special node representing text. 
        /// </summary>
        /// <param name="ownerdocument"></param>
        /// <param name="index"></param>
        internal HtmlTextNode(HtmlDocument ownerdocument, int index)
            : base(HtmlNodeType.Text, ownerdocument, index)
        {
        }

        /// <summary>
        /// Gets or Sets the inner html of the node.
        /// </summary>
        public override string InnerHtml
        {
            get { return this.OuterHtml; }
            // Setting inner html replaces the node's whole output, because OuterHtml and Text both
            // return the stored value first.
            set { _originalText = value; }
        }

        /// <summary>
        /// Gets the outer html of the node.
        /// </summary>
        public override string OuterHtml
        {
            get { return _originalText ?? base.OuterHtml; }
        }
        
        /// <summary>
        /// Gets or Sets the text of the node.
        /// </summary>
        public string Text
        {
            get { return _originalText ?? base.OuterHtml; }
            set { _originalText = value; }
            
        } 
    }
}
