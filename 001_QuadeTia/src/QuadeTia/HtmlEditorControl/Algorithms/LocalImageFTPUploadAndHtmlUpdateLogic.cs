/*
 * Rewrites HTML so that images pointing at local files point at copies uploaded by FTP.
 * UploadImagesAndUpdateHtml parses the markup and resolves each img src against basePath. It
 * groups the img nodes by existing local file, uploads each distinct file once under a name unique
 * within the batch, sets every grouped src to the remote URL and returns the serialized HTML.
 * Upload does this on the caller's thread and returns an UploadResult, while UploadAsync does it
 * on the single BackgroundWorker and reports through FtpUploadCompleted. Per-file progress is
 * rescaled to an overall percentage and raised as ProgressChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using CssHtmlUtils;
using CssRules;
using EditorDefaults;
using QuadeTia.HtmlEditorControl.Domain.BOs.DTOs;
using QuadeTia.HtmlEditorControl.Domain.BOs.EditorEventArgs;
using QuadeTia.HtmlEditorControl.Domain.BOs.UserOptions;
using QuadeTia.HtmlEditorControl.FrameworkExtensions.edtFTP.ftp;
using HtmlAgilityPack;

namespace QuadeTia.HtmlEditorControl.Algorithms
{
    public class LocalImageFTPUploadAndHtmlUpdateLogic
    {
        /// <summary>
        /// Outcome of one run: on success it holds the rewritten HTML, and on failure it holds the
        /// exception message with the HTML left null.
        /// </summary>
        public class UploadResult
        {
            private bool successful;
            private string message;
            private string htmlWithFullPathImages;

            public bool Successful
            {
                get { return successful; }
                set { successful = value; }
            }

            public string Message
            {
                get { return message; }
                set { message = value; }
            }

            public string HtmlWithFullPathImages
            {
                get { return htmlWithFullPathImages; }
                set { htmlWithFullPathImages = value; }
            }
        }

        /// <summary>
        /// Bundles the three Upload arguments so they can travel as the single argument object of
        /// RunWorkerAsync.
        /// </summary>
        private class UploadRequest
        {
            private FTPSettings ftpSettings;
            private string basePath;
            private string html;

            public FTPSettings FtpSettings
            {
                get { return ftpSettings; }
                set { ftpSettings = value; }
            }

            public string BasePath
            {
                get { return basePath; }
                set { basePath = value; }
            }

            public string Html
            {
                get { return html; }
                set { html = value; }
            }
        }

        public event EventHandler<MultipleFtpFileTransferProgressChangedEventArg> ProgressChanged;

        public event EventHandler<MultipleFtpFileTransferCompletedEventArg> FtpUploadCompleted;

        /// <summary>
        /// One worker per instance, so only one asynchronous upload can run at a time; IsBusy
        /// exposes its state.
        /// </summary>
        private readonly BackgroundWorker backgroundWorker = new BackgroundWorker();

        public LocalImageFTPUploadAndHtmlUpdateLogic()
        {
            // DoWork does the parsing and uploading, and RunWorkerCompleted turns its result into
            // the FtpUploadCompleted event.
            backgroundWorker.DoWork += BackgroundWorker_DoWork;
            backgroundWorker.RunWorkerCompleted += BackgroundWorker_RunWorkerCompleted;
        }

        public bool IsBusy
        {
            get { return backgroundWorker.IsBusy; }
        }

        /// <summary>
        /// Any exception from parsing, path handling or FTP is caught and returned as Successful =
        /// false with its message, instead of propagating to the caller.
        /// </summary>
        public LocalImageFTPUploadAndHtmlUpdateLogic.UploadResult Upload(
            FTPSettings ftpSettings, string basePath, string html)
        {
            UploadRequest uploadRequest = new UploadRequest
            {
                FtpSettings = ftpSettings,
                Html = html,
                BasePath = basePath
            };
            LocalImageFTPUploadAndHtmlUpdateLogic.UploadResult ret;
            try
            {
                ret = new LocalImageFTPUploadAndHtmlUpdateLogic.UploadResult
                {
                    Successful = true,
                    HtmlWithFullPathImages = this.UploadImagesAndUpdateHtml(uploadRequest.FtpSettings, uploadRequest.BasePath, uploadRequest.Html)
                };
                return ret;
            }
            catch (Exception ex)
            {
                return new LocalImageFTPUploadAndHtmlUpdateLogic.UploadResult {
                    Successful = false,
                    Message = ex.Message
                };
            }
        }

        public void UploadAsync(FTPSettings ftpSettings, string basePath, string html)
        {
            UploadRequest uploadRequest = new UploadRequest
            {
                FtpSettings = ftpSettings,
                Html = html,
                BasePath = basePath
            };
            // The request is built before this check, but a busy worker throws here and nothing is
            // queued.
            if (backgroundWorker.IsBusy)
            {
                throw new Exception("FtpApi is being currently used. Please check IsBusy Property before invoking upload Method");
            }

            backgroundWorker.RunWorkerAsync(uploadRequest);
        }

        private string UploadImagesAndUpdateHtml(FTPSettings ftpSettings, string basePath, string html)
        {
            // These HtmlAgilityPack options make the output close open tags at the end and write
            // empty elements such as img in closed form.
            HtmlDocument htmlDocument = new HtmlDocument
            {
                OptionAutoCloseOnEnd = true,
                OptionFixNestedTags = true,
                OptionWriteEmptyNodes = true
            };
            htmlDocument.LoadHtml(html);
            // Keys are resolved local file paths, each mapped to every img node that refers to it,
            // so a file used by several images is uploaded once.
            Dictionary<string, LocalImageInfo> dictionary = new Dictionary<string, LocalImageInfo>();
            // SelectNodes returns null when there is no img, which leaves the dictionary empty and
            // the HTML re-serialized without uploads.
            HtmlNodeCollection htmlNodeCollection = htmlDocument.DocumentNode.SelectNodes("//img");
            if (htmlNodeCollection != null)
            {
                foreach (HtmlNode imageNode in htmlNodeCollection)
                {
                    // An img without a src attribute is left untouched, like one not on disk.
                    if (imageNode.Attributes["src"] == null)
                    {
                        continue;
                    }
                    // Every "./" is removed, so "./pics/a.png" becomes "pics/a.png".
                    string text = imageNode.Attributes["src"].Value.Replace("./", "");
                    if (basePath.ToLower().StartsWith("file:///"))
                    {
                        text = Path.Combine(basePath, text);
                    }

                    if (text.ToLower().StartsWith("file:///"))
                    {
                        text = CssHelper.FileUriToPath(text);
                    }

                    if (text.ToLower().StartsWith("about:"))
                    {
                        text = text.Remove(0, "about:".Length);
                    }

                    // Path.Combine returns text unchanged when it is already rooted, so an
                    // absolute path produced above is kept rather than joined to basePath.
                    string localPath = Path.Combine(basePath, text);
                    // Sources that do not resolve to an existing file, such as web URLs, keep
                    // their original src.
                    if (!File.Exists(localPath))
                    {
                        continue;
                    }

                    if (!dictionary.ContainsKey(localPath))
                    {
                        dictionary.Add(localPath, new LocalImageInfo());
                    }

                    LocalImageInfo localImageInfo = dictionary[localPath];
                    localImageInfo.LocalImages.Add(imageNode);
                }
            }

            int fileNumber = 0;
            HashSet<string> remoteFileNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (string imagePath in dictionary.Keys)
            {
                string fileName = Path.GetFileName(imagePath);
                // Images of one name from different folders get numbered remote names (a.png,
                // a_1.png), so one upload does not overwrite the other.
                for (int copy = 1; !remoteFileNames.Add(fileName); copy++)
                {
                    fileName = Path.GetFileNameWithoutExtension(imagePath) + "_" + copy + Path.GetExtension(imagePath);
                }
                LocalImageInfo imageInfo = dictionary[imagePath];
                string host = ftpSettings.Host;
                string userName = ftpSettings.UserName;
                string password = ftpSettings.Password;
                string localFilePath = imagePath;
                string remoteFolderPath = ftpSettings.RemoteFolderPath;
                string remoteFileName = fileName;
                string remotePath = remoteFolderPath;
                int? port = ftpSettings.Port;
                // Active maps to the library's active mode, and every other setting uses passive
                // mode.
                FtpFileTransfer ftpFileTransfer = new FtpFileTransfer(host, userName, password, localFilePath, remoteFileName, remotePath, ftpSettings.ConnectionMode == FTPSettings.ConnectionModes.Active ? FTPConnectMode.ACTIVE : FTPConnectMode.PASV, ftpSettings.Timeout, port);
                // Copies the loop counter so each progress handler reports its own file index
                // rather than the final value of fileNumber.
                int index = fileNumber;
                ftpFileTransfer.ProgressChanged += delegate(object sender, FileTransferProgressEventArgs e)
                {
                    this.RaiseProgressChanged(dictionary.Keys.Count, index, fileName, e.FileSize, e.Percentage, e.SpeedKbps);
                };
                ftpFileTransfer.TransferCompleted += LocalImageFTPUploadAndHtmlUpdateLogic.OnTransferCompleted;
                ftpFileTransfer.Start();
                if (fileName != null)
                {
                    imageInfo.ProcessedImageName = Path.Combine(ftpSettings.UrlOfTheRemoteFolderPath, fileName);
                    imageInfo.ProcessedImageName = imageInfo.ProcessedImageName.Replace("\\", "/");
                }

                foreach (HtmlNode imageNode in imageInfo.LocalImages)
                {
                    // Each img that referenced this local file now points at the single remote
                    // copy.
                    imageNode.SetAttributeValue("src", imageInfo.ProcessedImageName);
                }

                // Counts distinct files, not img elements, because it is the index used in the
                // progress calculation.
                fileNumber++;
            }

            // InnerHtml of the document node is the whole serialized document, including the
            // rewritten src values.
            return htmlDocument.DocumentNode.InnerHtml;
        }

        private static void OnTransferCompleted(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// fileCount is at least 1 here, because handlers are only attached while iterating a
        /// non-empty dictionary.
        /// </summary>
        private void RaiseProgressChanged(int fileCount, int fileIndex, string fileName, long fileSize, int percentage, double speedKbps)
        {
            if (this.ProgressChanged != null)
            {
                // Integer division gives each file an equal whole-number share, e.g. 3 files give
                // 33 and 200 files give 0.
                int share = 100 / fileCount;
                // Earlier files count as complete and the current one adds its fraction, e.g.
                // index 1 at 50% of 3 files gives 33 + 16.5, truncated to 49.
                int overallPercentage = (int)(fileIndex * share + percentage / 100m * share);
                this.ProgressChanged(this, new MultipleFtpFileTransferProgressChangedEventArg(overallPercentage, fileCount, fileIndex, fileName, fileSize, percentage, speedKbps));
            }
        }

        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Nothing is raised when no handler is attached or when Result is not an UploadResult,
            // as happens when DoWork received an argument that was not an UploadRequest.
            if (this.FtpUploadCompleted != null)
            {
                UploadResult uploadResult = e.Result as UploadResult;
                if (uploadResult != null)
                {
                    MultipleFtpFileTransferCompletedEventArg completedEventArg = new MultipleFtpFileTransferCompletedEventArg(uploadResult.Successful, uploadResult.HtmlWithFullPathImages, uploadResult.Message);
                    this.FtpUploadCompleted(this, completedEventArg);
                }
            }
        }

        /// <summary>
        /// Mirrors Upload but stores the outcome in e.Result, so exceptions become a failed
        /// UploadResult rather than the worker's Error.
        /// </summary>
        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            UploadRequest uploadRequest = e.Argument as UploadRequest;
            if (uploadRequest != null)
            {
                try
                {
                    LocalImageFTPUploadAndHtmlUpdateLogic.UploadResult result = new LocalImageFTPUploadAndHtmlUpdateLogic.UploadResult
                    {
                        Successful = true,
                        HtmlWithFullPathImages = this.UploadImagesAndUpdateHtml(uploadRequest.FtpSettings, uploadRequest.BasePath, uploadRequest.Html)
                    };
                    e.Result = result;
                }
                catch (Exception exception)
                {
                    e.Result = new LocalImageFTPUploadAndHtmlUpdateLogic.UploadResult {
                        Successful = false,
                        Message = exception.Message
                    };
                }
            }
        }
    }
}
