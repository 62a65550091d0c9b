/*
 * An exception type that carries the Encoding it was raised for, exposed through a property that
 * only the internal constructor sets.
 */
using System;
using System.Text;

namespace Errors
{
    internal class UnsupportedEncodingException : Exception
    {
        private Encoding encoding;

        internal UnsupportedEncodingException(Encoding encoding)
        {
            Encoding = encoding;
        }

        internal Encoding Encoding
        {
            get
            {
                return encoding;
            }
            private set
            {
                encoding = value;
            }
        }
    }
}
