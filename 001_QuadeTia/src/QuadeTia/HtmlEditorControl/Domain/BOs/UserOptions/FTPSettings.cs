using System.ComponentModel;

namespace QuadeTia.HtmlEditorControl.Domain.BOs.UserOptions
{
    /// <summary>
    /// Represents the class encapsulating the FTP settings.
    /// </summary>
    public class FTPSettings
    {
        #region Nested Type(s)

        /// <summary>
        /// Represents the possible FTP Connection modes.
        /// </summary>
        public enum ConnectionModes
        {
            /// <summary>
            /// Indicates the FTP Client is in Active Mode
            /// </summary>
            Active,

            /// <summary>
            /// Indicates the FTP Client is in Passive Mode.
            /// </summary>
            Passive
        }

        #endregion



        #region Property(ies)

        /// <summary>
        /// Gets or sets the FTP Host Url.
        /// </summary>
        [Description("FTP Host Url")]
        [RefreshProperties(System.ComponentModel.RefreshProperties.Repaint)]
        [NotifyParentProperty(true)]
        public string Host { get; set; }

        /// <summary>
        /// Gets or sets the FTP User Name.
        /// </summary>
        [NotifyParentProperty(true)]
        [RefreshProperties(System.ComponentModel.RefreshProperties.Repaint)]
        [Description("FTP User Name")]
        public string UserName { get; set; }

        /// <summary>
        /// Gets or sets the FTP password.
        /// </summary>
        [Description("FTP password.")]
        [NotifyParentProperty(true)]
        public string Password { get; set; }

        /// <summary>
        /// Gets or sets the Remote folder path on the FTP server.
        /// </summary>
        [Description("Remote folder path where the resources are uploaded.")]
        [NotifyParentProperty(true)]
        public string RemoteFolderPath { get; set; }

        /// <summary>
        /// Gets or sets the URL of the remote folder path. This value will e used to calculate the absolute url of the uploaded file.
        /// </summary>
        [Description("Gets or sets the URL of the remote folder path. This value will be used to calculate the absolute url of the uploaded file.")]
        [NotifyParentProperty(true)]
        public string UrlOfTheRemoteFolderPath { get; set; }

        /// <summary>
        /// Gets or sets the FTP Port. It is optional.
        /// </summary>
        [Description("Gets or sets the FTP Port. It is optional.")]
        public int? Port { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the FTP Client is in active mode or in passive mode.
        /// </summary>
        [Description("Gets or sets the connection mode.")]
        public ConnectionModes ConnectionMode
        {
            // ConnectionMode defaults to Active, the first enum member, since the backing field is
            // never initialised.
            get { return _connectionMode; }
            set { _connectionMode = value; }
        }

        /// <summary>
        /// Gets or sets the FTP timeout value.
        /// </summary>
        [Description("Gets or sets the timeout value in milliseconds")]
        public int Timeout
        {
            // Timeout is in milliseconds and is stored without range checks, so zero or negative
            // values are accepted.
            get { return _timeout; }
            set { _timeout = value; }
        }

        /// <summary>
        /// The default timeout is 4000 ms, four seconds.
        /// </summary>
        private int _timeout = 4000;
        /// <summary>
        /// Left at its default, so new settings start in Active mode.
        /// </summary>
        private ConnectionModes _connectionMode;

        #endregion
    }
}
