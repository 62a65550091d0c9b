namespace ns7
{
    /// <summary>
    /// A parameter type of CssHtmlUtils.IComContainerSite, which nothing calls.
    /// </summary>
    public interface IComMonikerHolder
    {
    }
}
