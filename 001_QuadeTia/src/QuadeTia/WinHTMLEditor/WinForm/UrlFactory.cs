/*
 * Builds the product's web addresses from one base domain constant. The const members are joined
 * at compile time, while the update-check page is built at run time because it includes the
 * assembly version.
 */
using System.Web;

namespace QuadeTia.WinHTMLEditor.WinForm
{
    public static class UrlFactory
    {
        private const string QuadeTiaMainDomainUrl = "http://www.vendor.example";
        private const string ProductKey = "WinHTMLEditorControl";

        public const string Documentation = QuadeTiaMainDomainUrl + "/docs/WinHTMLEditorControl";

        public const string HelpDesk = QuadeTiaMainDomainUrl + "/HelpDesk/";

        internal static class Product
        {
            internal const string Home = QuadeTiaMainDomainUrl + "/Products/NET-Win-HTML-Editor-Control-8";
            internal const string Purchase = Home + "/Purchase";

            internal static string GetCheckForUpdatePage()
            {
                // The version is URL-encoded, so characters such as spaces or '+' are escaped in
                // the query string.
                return string.Format("{0}/Products/Check4Update?productKey={1}&version={2}", QuadeTiaMainDomainUrl, ProductKey, HttpUtility.UrlEncode(AssemblyInfo.Version));
            }
        }
    }
}
