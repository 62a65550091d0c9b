/*
 * Holds the dialog instances the editor uses, with one settable property per dialog kind. Each
 * setter lets another implementation of that dialog interface be assigned.
 */
using System;
using QuadeTia.HtmlEditorControl.Domain.Dialogs;

namespace QuadeTia.HtmlEditorControl.Domain.Services
{
    [System.CLSCompliant(false)]
    public interface IDialogService: IDisposable
    {
        IImageDialog ImageDialog { get; set; }

        IHyperlinkDialog HyperlinkDialog { get; set; }

        IStyleBuilderDialog StyleBuilderDialog { get; set; }

        ISpellCheckerDialog SpellCheckerDialog { get; set; }

        ISymbolDialog SymbolDialog { get; set; }

        ITableDialog TableDialog { get; set; }

        ITableCellDialog TableCellDialog { get; set; }

        ISearchDialog SearchDialog { get; set; }

        IYouTubeVideoInsertDialog YouTubeVideoInsertDialog { get; set; }
    }
}
