/*
 * Describes one external tool the program runs, with its nickname, program path, argument syntax,
 * role, two XML settings file names and lists of functions, environment variables and object file
 * names, and exposes these to a property grid through Description, DisplayName, Category and
 * Editor attributes. Three nested UITypeEditor classes open a file dialog for the program path and
 * the two settings files. The setters for the two settings files then keep only the bare file
 * name. Folder derives the tool's directory from the pathname, resolving relative paths against
 * Globals.ToolsFolder. Clone gives a copy whose three editable lists are independent of the
 * original's.
 */
using Microsoft.VisualBasic;
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using System.IO;
using System.Drawing.Design;
using System.Runtime.CompilerServices;
using Microsoft.VisualBasic.CompilerServices;

namespace Phoenix
{

    [Serializable()]
    public class class_Tool : INotifyPropertyChanged
    {
        #region Privates

        /// <summary>
        /// Backing delegate for PropertyChanged. The add and remove accessors below combine
        /// handlers into it, and OnPropertyChanged reads it once per raise.
        /// </summary>
        private PropertyChangedEventHandler PropertyChangedEvent;
        private string _NickName = null;
        private string _PathName = null;
        private string _Syntax = null;
        private string _Parser = null;
        /// <summary>
        /// Holds a bare file name only, because the LexerSchemeFile setter strips any folder before
        /// storing.
        /// </summary>
        private string _LexerSchemeFile = null;
        /// <summary>
        /// Also a bare file name, stripped by the EditorSettingsFile setter.
        /// </summary>
        private string _SyntaxSettingsFile = null;
        /// <summary>
        /// The lists start empty here, so a newly constructed tool has no null list unless a setter
        /// later assigns null.
        /// </summary>
        private StringCollection _EnvironmentVars = new StringCollection();
        private StringCollection _Functions = new StringCollection();
        private string _Role = null;
        private string _Extra = null;
        private StringCollection _Controls = new StringCollection();
        private StringCollection _ObjectNames = new StringCollection();
        private StringCollection _Extras = new StringCollection();
        private string _Test;

        #endregion

        #region Property Events

        public event PropertyChangedEventHandler PropertyChanged
        {
            // Synchronized locks on this instance for each add or remove. Two threads subscribing
            // at once therefore cannot lose a handler through the read-combine-write of the
            // delegate field.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                PropertyChangedEvent = (PropertyChangedEventHandler)Delegate.Combine(PropertyChangedEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                PropertyChangedEvent = (PropertyChangedEventHandler)Delegate.Remove(PropertyChangedEvent, value);
            }
        }

        #endregion

        #region Functions

        public class_Tool Clone()
        {
            // The lists that can be edited are copied too, so editing a list on the clone leaves
            // the original as it was.
            class_Tool clone = (class_Tool)MemberwiseClone();
            // Each copy is a new StringCollection holding the same strings. A null list stays null
            // in the clone, so the clone's getters fall back exactly as the original's do.
            clone._EnvironmentVars = CopyOf(_EnvironmentVars);
            clone._Functions = CopyOf(_Functions);
            clone._ObjectNames = CopyOf(_ObjectNames);
            return clone;
        }

        /// <summary>
        /// Copies item by item into a fresh collection, and gives back null for a null list rather
        /// than an empty one.
        /// </summary>
        private static StringCollection CopyOf(StringCollection list)
        {
            if (list == null)
                return null;
            StringCollection copy = new StringCollection();
            foreach (string item in list)
                copy.Add(item);
            return copy;
        }

        /// <summary>
        /// Anything that formats the tool as text shows its nickname. The result is null if the
        /// nickname was constructed or set as null.
        /// </summary>
        public override string ToString()
        {
            return _NickName;
        }

        /// <summary>
        /// Sets only the three identifying values. Role and both settings file names stay null, and
        /// the lists start empty from their field initializers.
        /// </summary>
        public class_Tool(string nickname, string pathname, string syntax)
        {
            _NickName = nickname;
            _PathName = pathname;
            _Syntax = syntax;
        }

        #endregion

        #region Properties

        [Description("The role of this tool.")]
        public string Role
        {
            get { return _Role; }
            set { _Role = value; }
        }

        [Description("The reference nickname for this builder")]
        public string Nickname
        {
            get { return _NickName; }
            set { _NickName = value; }
        }

        [Editor(typeof(class_Tool.FilteredFileNameEditor), typeof(UITypeEditor))]
        [Description("The pathname for this builder/program."), DisplayName("Pathname to Program")]
        public string Pathname
        {
            get { return _PathName; }
            set { _PathName = value; }
        }

        [Description("The folder where this tool is located")]
        [Browsable(false)]
        public string Folder
        {
            get
            {
                string s = _PathName;
                try
                {
                    // A pathname starting with a colon is treated as having no folder, and the
                    // getter returns an empty string for it.
                    if (_PathName.StartsWith(":"))
                    {
                        return "";
                    }
                    else if (Path.IsPathRooted(_PathName) == false)
                    {
                        // A relative pathname is taken relative to Globals.ToolsFolder. With
                        // ToolsFolder C:\Tools and pathname bin\as.exe, s becomes
                        // C:\Tools\bin\as.exe.
                        s = Path.Combine(Globals.ToolsFolder, s);
                    }
                }
                catch (Exception ex)
                {
                    // Any exception from the checks above is recorded with the VB runtime and
                    // cleared at once, so the getter carries on with s as it stood.
                    ProjectData.SetProjectError(ex);
                    Exception x = ex;
                    ProjectData.ClearProjectError();
                }
                ;
                // GetDirectoryName of a full path is itself rooted, and Path.Combine returns its
                // second argument when that argument is rooted. The result is therefore just the
                // tool's directory: the example above gives C:\Tools\bin, and an absolute
                // D:\Bin\cc.exe gives D:\Bin whatever ToolsFolder is.
                return Path.Combine(Globals.ToolsFolder, Path.GetDirectoryName(Path.GetFullPath(s)));
            }
        }

        /// <summary>
        /// Stored in _Syntax, the same field the constructor's syntax parameter fills.
        /// </summary>
        [Description("Defines the arguments format for this program"), DisplayName("CLI Syntax")]
        public string Arguments
        {
            get { return _Syntax; }
            set { _Syntax = value; }
        }

        /// <summary>
        /// RefreshProperties.All makes a property grid reread every property after this list is
        /// edited. The Editor strings name the framework StringCollectionEditor by its
        /// assembly-qualified name.
        /// </summary>
        [Description("Command-line switch definitions: Group#::Formal_Name::Switch::TrueOrFalse")]
        [Category("Builder"), DisplayName("Automatic Functions")]
        [RefreshProperties(RefreshProperties.All)]
        [Editor("System.Windows.Forms.Design.StringCollectionEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", "System.Drawing.Design.UITypeEditor, System.Drawing, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public StringCollection Functions
        {
            get
            {
                // When the list is null, the getter hands back a new empty collection without
                // storing it. Items added to that returned object are not kept, so assign a list
                // through the setter in that case.
                if (_Functions == null)
                    return new StringCollection();
                return _Functions;
            }
            set { _Functions = value; }
        }

        [Description("Environment Variables used by this builder."), DisplayName("Environment Variables")]
        [Category("Builder")]
        [Editor("System.Windows.Forms.Design.StringCollectionEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", "System.Drawing.Design.UITypeEditor, System.Drawing, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public StringCollection EnvironmentVars
        {
            get
            {
                // Same null fallback as Functions: the empty collection returned here is not
                // stored.
                if (_EnvironmentVars == null)
                    return new StringCollection();
                return _EnvironmentVars;
            }
            set { _EnvironmentVars = value; }
        }

        [Editor("System.Windows.Forms.Design.StringCollectionEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", "System.Drawing.Design.UITypeEditor, System.Drawing, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a"), DisplayName("Suggested Object Files"), Category("Builder"), Description("Suggested object file names and extensions.")]
        public StringCollection ObjectNames
        {
            get
            {
                // Same unstored empty fallback as the other two lists.
                if (_ObjectNames == null)
                    return new StringCollection();
                return _ObjectNames;
            }
            set { _ObjectNames = value; }
        }

        [Description("The lexer scheme file for this builder."), Editor(typeof(class_Tool.FilteredLexerSchemeEditor), typeof(UITypeEditor)), DisplayName("Lexer Scheme File")]
        public string LexerSchemeFile
        {
            get
            {
                string s = "";
                // With binary comparison, CompareString treats null as equal to an empty string,
                // so this is true only for a non-empty name. Null and "" both give "".
                if (Operators.CompareString(_LexerSchemeFile, "", false) > 0)
                {
                    return Path.GetFileName(_LexerSchemeFile);
                }
                return s;
            }
            // Only the file name is kept, so a dialog result of C:\Schemes\asm.xml is stored as
            // asm.xml and its folder is not remembered.
            set { _LexerSchemeFile = Path.GetFileName(value); }
        }

        [Editor(typeof(class_Tool.FilteredSyntaxSettingsEditor), typeof(UITypeEditor)), DisplayName("Code Editor Settings File"), Description("The syntax settings file for this builder.")]
        public string EditorSettingsFile
        {
            get
            {
                string s = "";
                // Same non-empty test as LexerSchemeFile, with null and "" both reading as "".
                if (Operators.CompareString(_SyntaxSettingsFile, "", false) > 0)
                {
                    return Path.GetFileName(_SyntaxSettingsFile);
                }
                return s;
            }
            // Drops the folder in the same way, keeping only the name of the chosen settings file.
            set { _SyntaxSettingsFile = Path.GetFileName(value); }
        }

        #endregion

        #region Private Functions

        protected void OnPropertyChanged(string name)
        {
            // The delegate is copied to a local before the null test. A handler removed on another
            // thread between the test and the call then cannot leave a null to invoke.
            PropertyChangedEventHandler handler = PropertyChangedEvent;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        #endregion

        #region Lexer Scheme File Filter

        /// <summary>
        /// Property grid editor for LexerSchemeFile. One OpenFileDialog is created with the editor
        /// and reused for every edit, so dialog state from a previous edit carries over.
        /// </summary>
        public class FilteredLexerSchemeEditor : UITypeEditor
        {

            private OpenFileDialog ofd;

            public FilteredLexerSchemeEditor()
            {
                ofd = new OpenFileDialog();
            }

            public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
            {
                // Modal makes the grid show an ellipsis button that calls EditValue.
                return UITypeEditorEditStyle.Modal;
            }

            public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
            {
                // Setup sits in a try because value.ToString() throws when the property value is
                // null. The catch records and clears the error, so the dialog still opens with
                // whatever settings were applied before that point.
                try
                {
                    ofd.DefaultExt = "xml";
                    ofd.AddExtension = true;
                    ofd.AutoUpgradeEnabled = true;
                    ofd.CheckPathExists = true;
                    ofd.CheckFileExists = true;
                    ofd.InitialDirectory = Globals.SyntaxSchemesFolder;
                    ofd.FileName = value.ToString();
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    Exception x = ex;
                    ProjectData.ClearProjectError();
                }
                ;
                // The filter is set outside the try so it applies even when setup failed. XML
                // files are listed first.
                ofd.Filter = "Lexer Scheme Files|*.xml|Any Files|*.*";
                // OK returns the full chosen path, which the property setter then reduces to a
                // file name. Cancelling goes to the base editor, whose EditValue returns the value
                // unchanged.
                if (ofd.ShowDialog() == DialogResult.OK)
                {
                    return ofd.FileName;
                }
                else
                {
                    return base.EditValue(context, provider, RuntimeHelpers.GetObjectValue(value));
                }
            }
        }

        #endregion

        #region Syntax Settings File Filter

        /// <summary>
        /// Follows the same dialog flow as FilteredLexerSchemeEditor, but for EditorSettingsFile
        /// and starting in Globals.SyntaxSettingsFolder.
        /// </summary>
        public class FilteredSyntaxSettingsEditor : UITypeEditor
        {

            private OpenFileDialog ofd;

            public FilteredSyntaxSettingsEditor()
            {
                ofd = new OpenFileDialog();
            }

            public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
            {
                return UITypeEditorEditStyle.Modal;
            }

            public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
            {
                try
                {
                    ofd.DefaultExt = "xml";
                    ofd.AddExtension = true;
                    ofd.AutoUpgradeEnabled = true;
                    ofd.CheckPathExists = true;
                    ofd.CheckFileExists = true;
                    ofd.InitialDirectory = Globals.SyntaxSettingsFolder;
                    // A null current value throws here, and the catch below lets the dialog open
                    // anyway.
                    ofd.FileName = value.ToString();
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    Exception x = ex;
                    ProjectData.ClearProjectError();
                }
                ;
                ofd.Filter = "Syntax Settings Files|*.xml|Any Files|*.*";
                if (ofd.ShowDialog() == DialogResult.OK)
                {
                    // The returned full path is cut down to a file name by the EditorSettingsFile
                    // setter.
                    return ofd.FileName;
                }
                else
                {
                    return base.EditValue(context, provider, RuntimeHelpers.GetObjectValue(value));
                }
            }
        }

        #endregion

        #region Pathname File Filter

        /// <summary>
        /// Follows the same dialog flow for Pathname, starting in Globals.ToolsFolder and listing
        /// .exe and .com programs first.
        /// </summary>
        public class FilteredFileNameEditor : UITypeEditor
        {

            private OpenFileDialog ofd;

            public FilteredFileNameEditor()
            {
                ofd = new OpenFileDialog();
            }

            public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
            {
                return UITypeEditorEditStyle.Modal;
            }

            public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
            {
                try
                {
                    // With AddExtension set, a typed name with no extension gets .exe appended.
                    ofd.DefaultExt = "exe";
                    ofd.AddExtension = true;
                    ofd.AutoUpgradeEnabled = true;
                    ofd.CheckPathExists = true;
                    ofd.CheckFileExists = true;
                    ofd.InitialDirectory = Globals.ToolsFolder;
                    ofd.FileName = value.ToString();
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    Exception x = ex;
                    ProjectData.ClearProjectError();
                }
                ;
                ofd.Filter = "Program Files|*.exe;*.com|Any Files|*.*";
                if (ofd.ShowDialog() == DialogResult.OK)
                {
                    // The Pathname setter stores this full path whole. Being absolute, it makes
                    // Folder return its directory directly, without ToolsFolder.
                    return ofd.FileName;
                }
                else
                {
                    return base.EditValue(context, provider, RuntimeHelpers.GetObjectValue(value));
                }
            }
        }

        #endregion

    }
}
