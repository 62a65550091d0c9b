// Stand-in for DevExpress's utilities (tooltips, appearances, formats, image collections), its
// look-and-feel and rich-edit bar components, which can't be had here. Written from Phoenix's
// calls: plain holders of the values that the editors read, and a few skins (colour sets) that
// the forms take.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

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

    /// <summary>A list of images that items pick by index.</summary>
    public class ImageCollection : Component
    {
        public ImageCollection(IContainer container) { container?.Add(this); }

        public List<Image> Images { get; } = new List<Image>();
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
    /// <summary>The application's skin.</summary>
    public class DefaultLookAndFeel : Component
    {
        public DefaultLookAndFeel(IContainer container) { container?.Add(this); }

        public UserLookAndFeel LookAndFeel { get { return UserLookAndFeel.Default; } }
    }

    /// <summary>
    /// The look of the ribbon forms and XtraForms: a skin is a background and a text colour that
    /// each form takes, and its controls with it, unless they have colours of their own. The
    /// "Default" skin leaves the system's colours.
    /// </summary>
    public class UserLookAndFeel
    {
        private static readonly Dictionary<string, Color[]> skins = new Dictionary<string, Color[]>
        {
            { "Default", new[] { Color.Empty, Color.Empty } },
            { "Blue", new[] { Color.FromArgb(214, 227, 242), Color.FromArgb(21, 66, 139) } },
            { "Green", new[] { Color.FromArgb(221, 235, 211), Color.FromArgb(34, 85, 34) } },
            { "Sand", new[] { Color.FromArgb(240, 230, 205), Color.FromArgb(90, 60, 20) } }
        };
        private string skinName = "Default";

        public static UserLookAndFeel Default { get; } = new UserLookAndFeel();

        /// <summary>The names of the skins that can be applied.</summary>
        public static ICollection<string> SkinNames { get { return skins.Keys; } }

        /// <summary>Setting a skin applies it to every open form at once; forms made later take it too.</summary>
        public string SkinName
        {
            get { return skinName; }
            set
            {
                if (!skins.ContainsKey(value)) throw new ArgumentException("There is no skin named " + value);
                skinName = value;
                foreach (Form form in Application.OpenForms) Apply(form);
            }
        }

        internal void Apply(Form form)
        {
            if (!(form is XtraBars.Ribbon.RibbonForm || form is XtraEditors.XtraForm)) return;
            form.BackColor = skins[skinName][0];
            form.ForeColor = skins[skinName][1];
        }
    }
}

namespace DevExpress.XtraRichEdit.UI
{
    /// <summary>Binds rich-edit commands to bar items; Phoenix binds none.</summary>
    public class RichEditBarController : Component
    {
    }
}
