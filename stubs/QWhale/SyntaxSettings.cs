// Stand-in for the QWhale editor settings (QWhale.Editor.Dialogs.SyntaxSettings), an outside library
// that can't be had here. Written from Phoenix's callers: the settings are a plain XML file, for example
//   <SyntaxSettings>
//     <GutterVisible>true</GutterVisible>
//     <GutterOptions>ShowModified, Separator</GutterOptions>
//     <ScrollingOptions>Autoscroll, WordWrap</ScrollingOptions>
//     <LineSeparatorOptions>Highlight</LineSeparatorOptions>
//     <PrintOptions>ColoredOutput</PrintOptions>
//   </SyntaxSettings>
// Each element may be left out, which keeps its value. Colours are not read.
using System;
using System.Xml;

namespace QWhale.Editor.Dialogs
{
    public class SyntaxSettings
    {
        private bool gutterVisible = true;
        private GutterOptions gutterOptions;
        private ScrollingOptions scrollingOptions;
        private SeparatorOptions lineSeparatorOptions;
        private PrintOptions printOptions;

        public void LoadFile(string fileName)
        {
            var document = new XmlDocument();
            document.Load(fileName);
            XmlElement root = document.DocumentElement;
            gutterVisible = Read(root, "GutterVisible", gutterVisible);
            gutterOptions = Read(root, "GutterOptions", gutterOptions);
            scrollingOptions = Read(root, "ScrollingOptions", scrollingOptions);
            lineSeparatorOptions = Read(root, "LineSeparatorOptions", lineSeparatorOptions);
            printOptions = Read(root, "PrintOptions", printOptions);
        }

        private static T Read<T>(XmlElement root, string name, T value)
        {
            XmlElement element = root[name];
            if (element == null)
            {
                return value;
            }
            string text = element.InnerText.Trim();
            return typeof(T).IsEnum ? (T)Enum.Parse(typeof(T), text) : (T)(object)XmlConvert.ToBoolean(text);
        }

        public void ApplyToEdit(SyntaxEdit edit)
        {
            edit.Gutter.Visible = gutterVisible;
            edit.Gutter.Options = gutterOptions;
            edit.Scrolling.Options = scrollingOptions;
            edit.LineSeparator.Options = lineSeparatorOptions;
            edit.Printing.Options = printOptions;
        }

        public void LoadFromEdit(SyntaxEdit edit)
        {
            gutterVisible = edit.Gutter.Visible;
            gutterOptions = edit.Gutter.Options;
            scrollingOptions = edit.Scrolling.Options;
            lineSeparatorOptions = edit.LineSeparator.Options;
            printOptions = edit.Printing.Options;
        }
    }
}
