// ReSharper disable once CheckNamespace
namespace QuadeTia.HtmlEditorControl.Domain.BOs.DTOs
{
    public class TableData
    {
        /// <summary>
        /// Only Value is set here; RowSpan and ColSpan start at 0, IsHeader at false and Style at
        /// null until assigned.
        /// </summary>
        public TableData(string value)
        {
            Value = value;
        }

        public string Value { get; set; }
        public int RowSpan { get; set; }
        public int ColSpan { get; set; }    
        public bool IsHeader { get; set; }
        public string Style { get; set; }
    }
}
