// Stand-in for the ActiveX HTML editor's interop assembly (AxrmpHTML), which can't be had here.
// Phoenix uses only the arguments of the editor's ASCII key-press event: the key's character code.
namespace AxrmpHTML
{
    public class __HTMLed_ASCIIKeyPressEvent
    {
        public short keyAscii;

        public __HTMLed_ASCIIKeyPressEvent(short keyAscii)
        {
            this.keyAscii = keyAscii;
        }
    }
}
