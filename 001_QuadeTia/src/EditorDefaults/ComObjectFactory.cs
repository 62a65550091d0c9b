/*
 * Gets a document's IComContainerSite interface. It calls the document's native QueryInterface
 * with the GUID held in IID_IHTMLDocument2, then wraps the returned pointer as a managed object.
 */
using System;
using System.Runtime.InteropServices;

namespace EditorDefaults
{
    internal static class ComObjectFactory
    {
        #region Private Fields

        private static Guid IID_IHTMLDocument2 = new Guid("D001F200-EF97-11CE-9BC9-00AA00608E01");

#endregion Private Fields

        #region Public Methods

        public static CssHtmlUtils.IComContainerSite CastToComInterface(object htmlDoc)
        {
            CssHtmlUtils.IComContainerSite doc;
            // This cast throws InvalidCastException when htmlDoc does not expose
            // INativeQueryInterface.
            App.TextEncoding.INativeQueryInterface document = (App.TextEncoding.INativeQueryInterface)htmlDoc;
            IntPtr ipnt = document.QueryInterface(ref IID_IHTMLDocument2, ref IID_IHTMLDocument2);
            // The final cast throws when the wrapped object lacks IComContainerSite.
            doc = (CssHtmlUtils.IComContainerSite)Marshal.GetObjectForIUnknown(ipnt);
            return doc;
        }

#endregion Public Methods
    }
}
