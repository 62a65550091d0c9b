// Stand-in for DevExpress's utilities (tooltips, appearances, formats, image collections), its
// look-and-feel and rich-edit bar components, which can't be had here. Written from Phoenix's
// calls: plain holders of the values that the editors read.
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

namespace DevExpress.Utils
{
    public enum FormatType { None, Numeric, DateTime, Custom }

    public enum HorzAlignment { Default, Near, Center, Far }

    public class FormatInfo
    {
        public FormatType FormatType { get; set; }
    }

    public class AppearanceOptions
    {
        public bool UseBackColor { get; set; }
        public bool UseTextOptions { get; set; }
    }

    public class TextOptions
    {
        public HorzAlignment HAlignment { get; set; }
    }

    public class AppearanceObject
    {
        public Color BackColor { get; set; }
        public AppearanceOptions Options { get; } = new AppearanceOptions();
        public TextOptions TextOptions { get; } = new TextOptions();
    }

    public class BaseToolTipItem
    {
        public string Text { get; set; }
    }

    public class ToolTipTitleItem : BaseToolTipItem
    {
    }

    public class ToolTipItemCollection : List<BaseToolTipItem>
    {
    }

    /// <summary>A tooltip made of items; shown as the lines of their texts.</summary>
    public class SuperToolTip
    {
        public ToolTipItemCollection Items { get; } = new ToolTipItemCollection();

        public override string ToString()
        {
            return string.Join("\n", Items.ConvertAll(item => item.Text));
        }
    }

    /// <summary>A list of images that items pick by index; Phoenix's are empty.</summary>
    public class ImageCollection : Component
    {
        public ImageCollection(IContainer container) { container?.Add(this); }
    }
}

namespace DevExpress.Utils.Menu
{
    // The namespace exists for a using line of the Phoenix files; none of its types is called.
    internal static class NamespaceHolder { }
}

namespace DevExpress.Data
{
    // The namespace exists for a using line of the Phoenix files; none of its types is called.
    internal static class NamespaceHolder { }
}

namespace DevExpress.LookAndFeel
{
    /// <summary>The application's skin; there are no skins here.</summary>
    public class DefaultLookAndFeel : Component
    {
        public DefaultLookAndFeel(IContainer container) { container?.Add(this); }
    }
}

namespace DevExpress.XtraRichEdit.UI
{
    /// <summary>Binds rich-edit commands to bar items; Phoenix binds none.</summary>
    public class RichEditBarController : Component
    {
    }
}
