using System;
using QuadeTia.HtmlEditorControl.Domain.BOs;
using QuadeTia.HtmlEditorControl.Domain.BOs.Entities;
using QuadeTia.HtmlEditorControl.Domain.BOs.EditorEventArgs;

namespace QuadeTia.HtmlEditorControl.Algorithms.SpellCheck
{
    /// <summary>
    /// SpellCheckCompleted Event Handler Delegate Object.
    /// </summary>
    public delegate void SpellCheckCompleted(object sender, SpellCheckCompletedEventArgs e);
}
