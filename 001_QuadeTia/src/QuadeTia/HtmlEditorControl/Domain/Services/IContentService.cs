/*
 * Reads and writes the editor's document. This covers body and full-document HTML, body text,
 * style and class, and elements looked up by id. It also edits head content, loads and saves
 * files, and embeds local images as base64 or uploads them over FTP. It also exposes the table
 * authoring service.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Net.Mail;
using QuadeTia.HtmlEditorControl.Domain.Services.ElementAuthoring;
using mshtml;
using QuadeTia.HtmlEditorControl.Domain.BOs.DTOs;
using System.Drawing;

namespace QuadeTia.HtmlEditorControl.Domain.Services
{
    [System.CLSCompliant(false)]
    public interface IContentService: IDisposable
    {
        string GetBodyText();

        /// <summary>
        /// When getInXhtml is true, the markup is returned in XHTML form.
        /// </summary>
        string GetBodyHtml(bool getInXhtml);

        void SetBodyHtml(string bodyHtml);

        string GetDocumentHtml();

        void SetDocumentHtml(string docHtml);

        IHTMLStyle GetBodyStyleAsDOM();

        string GetBodyStyle();

        void SetBodyStyle(string styleValue);

        string[] GetAllLinkHrefs();

        string[] GetAllImageSrcs();

        /// <summary>
        /// keepSelected controls whether the inserted markup stays selected afterwards.
        /// </summary>
        void InsertHtml(string htmlText, bool keepSelected);

        void InsertHorizontalRule();

        void InsertText(string text);

        void InsertScript(string scriptMarkUp);

        HtmlElementCollection GetHtmlElements(bool onlyBodyElements);

        IHTMLElementCollection GetBodyIHTMLElements();

        IHTMLElement GetHtmlElementAt(Point caretPosition);

        void RemoveHtmlElementFromHeadByTag(string tagName);

        void InsertHtmlBetweenHead(string insertingHtml);

        void EmbedLocalImagesAsBase64();

        MailMessage GetEmailMessageWithLocalImagesEmbedded();

        /// <summary>
        /// Returns nothing. IsFTPUploaderBusy reports on the upload, while
        /// FTPUploadLocalImagesAndGetUpdatedHtmlWithAbsoluteUrls hands back a result object
        /// instead.
        /// </summary>
        void FTPUploadLocalImagesAndUpdateHtmlWithAbsoluteUrlsAsync();

        /// <summary>
        /// The caller supplies the encoding for reading the file.
        /// </summary>
        void LoadBodyHtmlFromFile(string filePath, System.Text.Encoding encoding);

        void LoadDocumentHtmlFromFile(string filePath, System.Text.Encoding encoding);

        void SaveBodyHtmlToFile(string filePath);

        void SaveDocumentHtmlToFile(string filePath);

        void SaveEditorContentAsXml(string fileName);

        void ClearContent();

        ITableAuthoringService TableAuthoringService { get; set; }

        bool IsFTPUploaderBusy { get; }

        void UpdateBaseUrl(string baseUrl);

        string GetFormattedPlainText();


        /// <summary>
        /// This and the id-based methods below address one element by its id; ElementExists lets a
        /// caller test for it first.
        /// </summary>
        string GetAttributeValueOfAnElement(string elementId, string attributeName);

       
        bool ElementExists(string elementId);

    
        string GetOuterHtmlOfAnElement(string elementId);

        
        string GetInnerHtmlOfAnElement(string elementId);

        
        void UpdateInnerHtmlOfAnElement(string elementId, string newHtml);

      
        void SetAttributeValueOfAnElement(string elementId, string attributeName, string value);

        void SetBodyText(string text);

       
        RightToLeft GetRightToLeft();

        void SetRightToLeft(RightToLeft rightToLeftValue);

        string GetDocumentXml();
       
        void ResetTableManipulator();

        /// <summary>
        /// Works on the HTML passed in rather than on the editor's content, and returns the outcome
        /// as a result object.
        /// </summary>
        FTPImageUploadTaskResult FTPUploadLocalImagesAndGetUpdatedHtmlWithAbsoluteUrls(string bodyHtml);

        void SetBodyClassName(string className);

        string GetBodyClassName();

        /// <summary>
        /// Both the old id and the new id are given as strings.
        /// </summary>
        void ChangeElementID(string oldId, string newId);


        void RemoveHtmlElementFromHeadByID(string id);

        void RemoveHtmlElementByID(string id);

        void OpenFile(string filePath);

    }
}
