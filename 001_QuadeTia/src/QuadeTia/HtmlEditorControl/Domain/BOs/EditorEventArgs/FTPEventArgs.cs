/*
 * Defines two event argument types for a multi-file transfer. One reports the final outcome with
 * an HTML string or an error message; the other is a progress snapshot of overall and current-file
 * counts, size, percentage and speed. Both only store the values passed to their constructors,
 * with no range or consistency checks.
 */
#region

using System;

#endregion

// ReSharper disable once CheckNamespace
namespace QuadeTia.HtmlEditorControl.Domain.BOs.EditorEventArgs
{
    public class MultipleFtpFileTransferCompletedEventArg : EventArgs
    {
        #region Constructors

        public MultipleFtpFileTransferCompletedEventArg(bool successful, string html, string errorMessage)
        {
            Successful = successful;
            Html = html;
            ErrorMessage = errorMessage;
        }

        #endregion

        #region Properties

        /// <summary>
        /// All three values are fixed at construction; whoever raises the event decides which of
        /// Html and ErrorMessage carry content.
        /// </summary>
        public bool Successful { get; private set; }

        public string Html { get; private set; }
        public string ErrorMessage { get; private set; }

        #endregion
    }

    public class MultipleFtpFileTransferProgressChangedEventArg : EventArgs
    {
        #region Constructors

        /// <summary>
        /// The parameter currentFilePercent is stored in CurrentFileTransferPercentage. Nothing
        /// checks that NoOfFilesUploaded stays within NoOfFilesToUpload or that the percentages
        /// fall between 0 and 100.
        /// </summary>
        public MultipleFtpFileTransferProgressChangedEventArg(int percentage, int noOfFilesToUpload,
                                                              int noOfFilesUploaded, string currentFileBeingUploaded,
                                                              long currentFileSize, int currentFilePercent,
                                                              double currentFileTransferSpeedKbps)
        {
            Percentage = percentage;
            NoOfFilesToUpload = noOfFilesToUpload;
            NoOfFilesUploaded = noOfFilesUploaded;
            CurrentFileBeingUploaded = currentFileBeingUploaded;
            CurrentFileSize = currentFileSize;
            CurrentFileTransferPercentage = currentFilePercent;
            CurrentFileTransferSpeedKbps = currentFileTransferSpeedKbps;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Setters are protected except for CurrentFileBeingUploaded and
        /// CurrentFileTransferPercentage, which are private, so a derived class can update five of
        /// the seven values.
        /// </summary>
        public int Percentage { get; protected set; }
        public int NoOfFilesToUpload { get; protected set; }
        public int NoOfFilesUploaded { get; protected set; }
        public string CurrentFileBeingUploaded { get; private set; }
        public long CurrentFileSize { get; protected set; }
        public int CurrentFileTransferPercentage { get; private set; }
        public double CurrentFileTransferSpeedKbps { get; protected set; }

        #endregion
    }
}
