/*
 * Reports whether a task succeeded, with a message fixed at construction. An optional exception
 * can be attached later, and the FTP variant adds a settable UpdatedBodyHtml string.
 */
#region

using System;

#endregion

// ReSharper disable once CheckNamespace
namespace QuadeTia.HtmlEditorControl.Domain.BOs.DTOs
{
    public class TaskResult
    {
        public TaskResult(bool success, string message)
        {
            Success = success;
            Message = message;
        }

        public bool Success { get; private set; }
        public string Message { get; private set; }
        /// <summary>
        /// Can be set after construction and is null unless assigned.
        /// </summary>
        public Exception EncounteredProblem { get; set; }
    }

    public class FTPImageUploadTaskResult : TaskResult
    {
        public FTPImageUploadTaskResult(bool success, string message) : base(success, message)
        {
        }

        public string UpdatedBodyHtml { get; set; }
    }
}
