/*
 * Holds one image as a MIME type, its byte data and the HtmlAgilityPack node it belongs to. Those
 * three are fixed at construction, and ProcessedImageName is the only value that can be set
 * afterwards.
 */
#region

using HtmlAgilityPack;

#endregion

// ReSharper disable once CheckNamespace
namespace QuadeTia.HtmlEditorControl.Domain.BOs.DTOs
{
    public class Base64ImageInfo
    {
        #region Constructors

        public Base64ImageInfo(string mimeType, byte[] imageData, HtmlNode htmlNode)
        {
            _mimeType = mimeType;
            _imageData = imageData;
            _htmlNode = htmlNode;
        }

        #endregion

        #region Instance Variables

        private readonly string _mimeType;
        private readonly byte[] _imageData;
        private readonly HtmlNode _htmlNode;

        #endregion

        #region Properties

        public string MimeType
        {
            get { return _mimeType; }
        }

        public byte[] ImageData
        {
            get { return _imageData; }
        }

        public HtmlNode HtmlNode
        {
            get { return _htmlNode; }
        }

        /// <summary>
        /// Starts null and stays null until something assigns it.
        /// </summary>
        public string ProcessedImageName { get; set; }

        #endregion
    }
}
