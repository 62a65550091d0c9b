namespace QuadeTia.WinHTMLEditor.WinForm
{
    /// <summary>
    /// Facts about the control's assembly.
    /// </summary>
    internal static class AssemblyInfo
    {
        /// <summary>
        /// The assembly's version, for instance "1.0.0.0".
        /// </summary>
        public static string Version
        {
            get { return typeof(AssemblyInfo).Assembly.GetName().Version.ToString(); }
        }
    }
}
