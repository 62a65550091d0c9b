// Stand-in for Be.HexBox's byte providers (Be.Windows.Forms.IByteProvider, DynamicByteProvider), an
// outside library that can't be had here. Written from Phoenix's caller (SuperClass_HexEditor) and
// the HexBox: bytes held in memory, edited in place, with a changes flag that ApplyChanges clears.
using System;
using System.Collections.Generic;

namespace Be.Windows.Forms
{
    public interface IByteProvider
    {
        /// <summary>Raised after every change of the bytes.</summary>
        event EventHandler Changed;

        long Length { get; }
        byte ReadByte(long index);
        void WriteByte(long index, byte value);
        void InsertBytes(long index, byte[] bytes);
        void DeleteBytes(long index, long length);
        bool HasChanges();
        void ApplyChanges();
    }

    public class DynamicByteProvider : IByteProvider
    {
        private readonly List<byte> bytes;
        private bool changed;

        public DynamicByteProvider(byte[] data)
        {
            bytes = new List<byte>(data);
        }

        public event EventHandler Changed;

        public long Length
        {
            get { return bytes.Count; }
        }

        public byte ReadByte(long index)
        {
            return bytes[(int)index];
        }

        public void WriteByte(long index, byte value)
        {
            bytes[(int)index] = value;
            OnChanged();
        }

        public void InsertBytes(long index, byte[] bytes)
        {
            this.bytes.InsertRange((int)index, bytes);
            OnChanged();
        }

        public void DeleteBytes(long index, long length)
        {
            bytes.RemoveRange((int)index, (int)length);
            OnChanged();
        }

        public bool HasChanges()
        {
            return changed;
        }

        public void ApplyChanges()
        {
            changed = false;
        }

        private void OnChanged()
        {
            changed = true;
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }
}
