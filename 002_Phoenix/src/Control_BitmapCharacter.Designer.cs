#pragma warning disable 1591

using System.Runtime.CompilerServices;

namespace Phoenix
{
    public partial class Control_BitmapCharacter : System.Windows.Forms.UserControl
    {
        internal virtual DevExpress.XtraEditors.CheckButton byte0_128
        {
            get { return _byte0_128; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte0_128 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte7_1
        {
            get { return _byte7_1; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte7_1 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte0_64
        {
            get { return _byte0_64; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte0_64 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte7_2
        {
            get { return _byte7_2; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte7_2 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte0_32
        {
            get { return _byte0_32; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte0_32 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte7_4
        {
            get { return _byte7_4; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte7_4 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte0_16
        {
            get { return _byte0_16; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte0_16 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte4_128
        {
            get { return _byte4_128; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte4_128 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte7_8
        {
            get { return _byte7_8; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte7_8 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte3_1
        {
            get { return _byte3_1; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte3_1 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte0_8
        {
            get { return _byte0_8; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte0_8 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte4_64
        {
            get { return _byte4_64; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte4_64 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte7_16
        {
            get { return _byte7_16; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte7_16 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte3_2
        {
            get { return _byte3_2; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte3_2 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte0_4
        {
            get { return _byte0_4; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte0_4 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte4_32
        {
            get { return _byte4_32; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte4_32 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte7_32
        {
            get { return _byte7_32; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte7_32 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte3_4
        {
            get { return _byte3_4; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte3_4 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte0_2
        {
            get { return _byte0_2; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte0_2 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte4_16
        {
            get { return _byte4_16; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte4_16 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte7_64
        {
            get { return _byte7_64; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte7_64 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte3_8
        {
            get { return _byte3_8; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte3_8 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte0_1
        {
            get { return _byte0_1; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte0_1 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte4_8
        {
            get { return _byte4_8; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte4_8 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte7_128
        {
            get { return _byte7_128; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte7_128 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte3_16
        {
            get { return _byte3_16; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte3_16 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte1_128
        {
            get { return _byte1_128; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte1_128 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte4_4
        {
            get { return _byte4_4; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte4_4 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte6_1
        {
            get { return _byte6_1; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte6_1 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte3_32
        {
            get { return _byte3_32; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte3_32 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte1_64
        {
            get { return _byte1_64; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte1_64 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte4_2
        {
            get { return _byte4_2; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte4_2 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte6_2
        {
            get { return _byte6_2; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte6_2 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte3_64
        {
            get { return _byte3_64; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte3_64 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte1_32
        {
            get { return _byte1_32; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte1_32 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte4_1
        {
            get { return _byte4_1; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte4_1 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte6_4
        {
            get { return _byte6_4; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte6_4 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte3_128
        {
            get { return _byte3_128; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte3_128 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte1_16
        {
            get { return _byte1_16; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte1_16 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte5_128
        {
            get { return _byte5_128; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte5_128 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte6_8
        {
            get { return _byte6_8; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte6_8 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte2_1
        {
            get { return _byte2_1; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte2_1 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte1_8
        {
            get { return _byte1_8; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte1_8 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte5_64
        {
            get { return _byte5_64; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte5_64 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte6_16
        {
            get { return _byte6_16; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte6_16 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte2_2
        {
            get { return _byte2_2; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte2_2 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte1_4
        {
            get { return _byte1_4; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte1_4 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte5_32
        {
            get { return _byte5_32; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte5_32 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte6_32
        {
            get { return _byte6_32; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte6_32 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte2_4
        {
            get { return _byte2_4; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte2_4 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte1_2
        {
            get { return _byte1_2; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte1_2 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte5_16
        {
            get { return _byte5_16; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte5_16 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte6_64
        {
            get { return _byte6_64; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte6_64 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte2_8
        {
            get { return _byte2_8; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte2_8 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte1_1
        {
            get { return _byte1_1; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte1_1 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte5_8
        {
            get { return _byte5_8; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte5_8 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte6_128
        {
            get { return _byte6_128; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte6_128 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte2_16
        {
            get { return _byte2_16; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte2_16 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte2_128
        {
            get { return _byte2_128; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte2_128 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte5_4
        {
            get { return _byte5_4; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte5_4 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte5_1
        {
            get { return _byte5_1; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte5_1 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte2_32
        {
            get { return _byte2_32; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte2_32 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte2_64
        {
            get { return _byte2_64; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte2_64 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte5_2
        {
            get { return _byte5_2; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte5_2 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte8_128
        {
            get { return _byte8_128; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte8_128 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte15_1
        {
            get { return _byte15_1; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte15_1 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte8_64
        {
            get { return _byte8_64; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte8_64 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte15_2
        {
            get { return _byte15_2; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte15_2 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte8_32
        {
            get { return _byte8_32; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte8_32 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte15_4
        {
            get { return _byte15_4; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte15_4 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte8_16
        {
            get { return _byte8_16; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte8_16 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte12_128
        {
            get { return _byte12_128; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte12_128 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte15_8
        {
            get { return _byte15_8; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte15_8 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte11_1
        {
            get { return _byte11_1; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte11_1 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte8_8
        {
            get { return _byte8_8; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte8_8 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte12_64
        {
            get { return _byte12_64; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte12_64 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte15_16
        {
            get { return _byte15_16; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte15_16 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte11_2
        {
            get { return _byte11_2; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte11_2 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte8_4
        {
            get { return _byte8_4; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte8_4 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte12_32
        {
            get { return _byte12_32; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte12_32 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte15_32
        {
            get { return _byte15_32; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte15_32 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte11_4
        {
            get { return _byte11_4; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte11_4 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte8_2
        {
            get { return _byte8_2; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte8_2 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte12_16
        {
            get { return _byte12_16; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte12_16 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte15_64
        {
            get { return _byte15_64; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte15_64 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte11_8
        {
            get { return _byte11_8; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte11_8 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte8_1
        {
            get { return _byte8_1; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte8_1 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte12_8
        {
            get { return _byte12_8; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte12_8 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte15_128
        {
            get { return _byte15_128; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte15_128 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte11_16
        {
            get { return _byte11_16; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte11_16 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte9_128
        {
            get { return _byte9_128; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte9_128 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte12_4
        {
            get { return _byte12_4; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte12_4 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte14_1
        {
            get { return _byte14_1; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte14_1 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte11_32
        {
            get { return _byte11_32; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte11_32 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte9_64
        {
            get { return _byte9_64; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte9_64 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte12_2
        {
            get { return _byte12_2; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte12_2 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte14_2
        {
            get { return _byte14_2; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte14_2 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte11_64
        {
            get { return _byte11_64; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte11_64 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte9_32
        {
            get { return _byte9_32; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte9_32 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte12_1
        {
            get { return _byte12_1; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte12_1 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte14_4
        {
            get { return _byte14_4; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte14_4 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte11_128
        {
            get { return _byte11_128; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte11_128 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte9_16
        {
            get { return _byte9_16; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte9_16 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte13_128
        {
            get { return _byte13_128; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte13_128 = value; }
        }

        internal virtual DevExpress.XtraEditors.CheckButton byte14_8
        {
            get { return _byte14_8; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _byte14_8 = value; }
        }
    }
}

#pragma warning restore 1591
