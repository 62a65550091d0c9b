/*
 * Groups the delegate signatures editor components use to run tasks, raise error and status
 * events, read and write flags, clean up spell-check markers, focus the control and resize the
 * editor. Flag values travel as object, so a reader must cast to the type stored under each
 * AppFlags key.
 */
using System;

namespace QuadeTia.HtmlEditorControl.Domain
{
    using BOs;
    using BOs.EditorEventArgs;

    public static class Delegates
    {
        #region Tasks/PerformTask/GetResult/ReadValues/SetValues

        public delegate void PerformTaskDelegate();

        public delegate object PerformTaskWithArgumentDelegate(object arg);

        public delegate object GetCalulcationResultDelegate();

        public delegate void RegularEventFireDelegate(object sender, EventArgs e);

        #endregion

        #region StatusChanged/ErrorEvents/

        public delegate void ErrorEventFireDelegate(ErrorEventArgs e);

        public delegate void StatusChangedEventFireDelegate(StatusChangedEventArgs e);
        #endregion

        /// <summary>
        /// Writes the value stored under one AppFlags key; the caller chooses the value's runtime
        /// type.
        /// </summary>
        public delegate void SetValueDelegate(AppFlags flagName, object value);

        /// <summary>
        /// Reads the value stored under one AppFlags key as object; the caller casts it, and a
        /// wrong cast throws.
        /// </summary>
        public delegate object ReadValueDelegate(AppFlags flagName);

        public delegate void CleanUpInlineSpellCheckMarkersMethod();

        public delegate bool FocusControlDelegate();

        public delegate void UpdateEditorSizeDelegate(int size);
    }
}
