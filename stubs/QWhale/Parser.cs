// Stand-in for the QWhale syntax parser and lexer (QWhale.Syntax.Parser, Scheme, QWhale.Syntax.Lexer),
// an outside library that can't be had here. Written from Phoenix's callers: a scheme is read from
// its XML file and kept; nothing is coloured with it.
using System.Xml;

namespace QWhale.Syntax.Lexer
{
    public interface ILexer
    {
    }

    public class Lexer : ILexer
    {
    }
}

namespace QWhale.Syntax
{
    public class Parser : QWhale.Syntax.Lexer.ILexer
    {
        public Scheme Scheme { get; } = new Scheme();
    }

    public class Scheme
    {
        private XmlDocument document;

        /// <summary>Reads the scheme file; a missing or malformed file throws and keeps the old scheme.</summary>
        public void LoadFile(string fileName)
        {
            var loaded = new XmlDocument();
            loaded.Load(fileName);
            document = loaded;
        }
    }
}
