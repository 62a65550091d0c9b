namespace TextSearch
{
    /// <summary>
    /// A parameter type of CssHtmlUtils.IComContainerSite, which nothing calls.
    /// </summary>
    public interface IComSiteHost
    {
    }
}
