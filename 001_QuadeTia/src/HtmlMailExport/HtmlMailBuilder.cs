/*
 * Turns an HTML document string into a MailMessage whose HTML alternate view embeds its images as
 * linked resources instead of external references. CreateMailMessage parses the HTML once and
 * collects two kinds of img elements: those whose src resolves to an existing local file (grouped
 * by resolved path) and those carrying base64 data URIs. It names each group or data image ImgN
 * from one shared counter, rewrites every matching src to cid:ImgN, serialises the changed DOM
 * into the view, and then attaches the file or decoded bytes under the same content ID. The
 * plain-text body is converted separately from the original HTML string.
 */
using HtmlAgilityPack;
using QuadeTia.HtmlEditorControl.Domain.BOs.DTOs;
using App.SpanCleanup;
using App.TableCellStyles;
using App.TextEncoding;
using CssHtmlUtils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Mail;
using System.Text.RegularExpressions;

namespace HtmlMailExport
{
    class HtmlMailBuilder
    {
        #region Fields

        /// <summary>
        /// Base location that getPath combines with each img src to turn relative references into
        /// file paths.
        /// </summary>
        readonly string fileUrl;
        readonly string documentHtml;

        #endregion

        #region Constructors

        public HtmlMailBuilder(string documentHtml, string baseUrl)
        {
            this.fileUrl = baseUrl;
            this.documentHtml = documentHtml;
        }

        #endregion

        #region Public methods

        public MailMessage CreateMailMessage()
        {
            var htmlDoc = HtmlDocumentFactory.CreateDocument(this.documentHtml);
            var localImageMaps = this.getLocalImages(htmlDoc);
            var image64s = this.getBase64Images(htmlDoc);
            // One counter serves both loops, so content IDs stay unique across kinds: two local
            // files and one data image give Img1, Img2 and Img3, with the files numbered first.
            int imgCount = 0;

            foreach (var localFileName in localImageMaps.Keys)
            {
                // Each distinct file path gets one name, and every img node that points to that
                // file receives the same cid reference, so the file is attached only once.
                localImageMaps[localFileName].ProcessedImageName = String.Format("Img{0}", ++imgCount);
                var refName = String.Format("cid:{0}", localImageMaps[localFileName].ProcessedImageName);
                foreach (var htmlNode in localImageMaps[localFileName].LocalImages)
                {
                    htmlNode.SetAttributeValue("src", refName);
                }
            }

            foreach (var base64Image in image64s)
            {
                base64Image.ProcessedImageName = String.Format("Img{0}", ++imgCount);
                var refName = String.Format("cid:{0}", base64Image.ProcessedImageName);
                base64Image.HtmlNode.SetAttributeValue("src", refName);
            }

            // The view is built only after all src values have been rewritten, so the serialised
            // HTML already refers to the cid names that attachImages assigns as ContentId.
            var alternameView = AlternateView.CreateAlternateViewFromString(htmlDoc.DocumentNode.OuterHtml, null, "text/html");
            this.attachImages(alternameView, localImageMaps);
            this.attachImages(alternameView, image64s);

            // The plain-text body comes from the constructor's unmodified HTML, not from the
            // rewritten DOM.
            var mailMessage = new MailMessage { Body = HtmlToTextConverter.ConvertToPlainText(documentHtml) };
            mailMessage.AlternateViews.Add(alternameView);

            return mailMessage;
        }

        #endregion

        #region Implementation

        #region Utilities

        /// <summary>
        /// Resolves an img src to a local path: it drops "./", converts file URIs to paths, strips
        /// an "about:" prefix, and combines the result with fileUrl. For example, "./pic.png" with
        /// fileUrl "C:\docs" becomes "pic.png" and then "C:\docs\pic.png". A null src returns null.
        /// </summary>
        string getPath(string path)
        {
            if (path == null)
            {
                return null;
            }
            string _result = path.Replace(@"./", "");
            // When the base is itself a file URI, it is joined first, so the file-URI branch below
            // converts the combined string.
            if (fileUrl.ToLower().StartsWith("file:///"))
            {
                _result = Path.Combine(fileUrl, _result);
            }
            if (_result.ToLower().StartsWith("file:///"))
            {
                _result = CssHelper.FileUriToPath(_result);
            }
            if (_result.ToLower().StartsWith("about:"))
            {
                _result = _result.Remove(0, "about:".Length);
            }
            // Path.Combine returns the second argument unchanged when it is rooted, so an already
            // absolute path such as "C:\img\a.png" keeps its form and only relative results gain
            // the fileUrl prefix.
            var _absolutePath = Path.Combine(fileUrl, _result);
            return _absolutePath;
        }

        /// <summary>
        /// Keeps only img nodes whose resolved src names an existing file; File.Exists is false for
        /// a null path. Repeated references to the same resolved path accumulate in that entry's
        /// LocalImages list.
        /// </summary>
        Dictionary<string, LocalImageInfo> getLocalImages(HtmlDocument htmlDocument)
        {
            var _result = new Dictionary<string, LocalImageInfo>();
            var imageNodes = htmlDocument.DocumentNode.SelectNodes("//img");
            if (imageNodes == null)
            {
                return _result;
            }
            string path;
            foreach (var img in imageNodes)
            {
                path = this.getPath(img.GetAttributeValue("src", null));
                if (File.Exists(path))
                {
                    if (!_result.ContainsKey(path))
                    {
                        _result[path] = new LocalImageInfo();
                    }
                    _result[path].LocalImages.Add(img);
                }
            }
            return _result;
        }

        /// <summary>
        /// Collects img nodes whose src starts with "data:" (case-insensitive) and matches the
        /// image/base64 form. For example, "data:image/png;base64,AAAA" yields the MIME type
        /// "image/png" and the payload "AAAA". Other data URIs are skipped, and an invalid base64
        /// payload makes Convert.FromBase64String throw a FormatException out of CreateMailMessage.
        /// </summary>
        List<Base64ImageInfo> getBase64Images(HtmlDocument htmlDocument)
        {
            var _result = new List<Base64ImageInfo>();

            var imageNodes = htmlDocument.DocumentNode.SelectNodes("//img");
            if (imageNodes == null)
            {
                return _result;
            }
            string path;
            foreach (var img in imageNodes)
            {
                path = img.GetAttributeValue("src", null);
                if (path == null || !path.StartsWith("data:", StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                var rx = new Regex(@"data:(image/.+);base64,(.+)", RegexOptions.IgnoreCase);
                var match = rx.Match(path);
                if (match.Success)
                {
                    var mimeType = match.Groups[1].Value;
                    var _base64 = match.Groups[2].Value;
                    var imageData = Convert.FromBase64String(_base64);
                    _result.Add(new Base64ImageInfo(mimeType, imageData, img));
                }
            }
            return _result;
        }
        /// <summary>
        /// Attaches each local file under the ContentId assigned in CreateMailMessage; the content
        /// type is derived from the file extension and is set only when the resolver returns a
        /// non-empty value.
        /// </summary>
        void attachImages(AlternateView alternameView, Dictionary<string, LocalImageInfo> localImageMaps)
        {
            foreach(var fileName in localImageMaps.Keys)
            {
                var linkedResource = new LinkedResource(fileName)
                {
                    ContentId = localImageMaps[fileName].ProcessedImageName
                };
                var _contentType = MimeTypeResolver.GetMimeType(Path.GetExtension(fileName));
                if (!string.IsNullOrEmpty(_contentType))
                {
                    linkedResource.ContentType = new System.Net.Mime.ContentType(_contentType);
                }
                alternameView.LinkedResources.Add(linkedResource);
            }
        }
        /// <summary>
        /// Attaches each decoded data image from an in-memory stream under its ContentId, using the
        /// MIME type captured from the data URI.
        /// </summary>
        void attachImages(AlternateView alternameView, IEnumerable<Base64ImageInfo> image64s)
        {
            foreach (var image64 in image64s)
            {
                var stream = new MemoryStream(image64.ImageData);
                var linkedResource = new LinkedResource(stream)
                {
                    ContentId = image64.ProcessedImageName
                };
                if (!string.IsNullOrEmpty(image64.MimeType))
                {
                    linkedResource.ContentType = new System.Net.Mime.ContentType(image64.MimeType);
                }
                alternameView.LinkedResources.Add(linkedResource);
            }
        }
        #endregion

        #endregion
    }
}
