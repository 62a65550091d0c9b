/*
 * Lets COM code use a .NET stream through IStream by passing each call to the wrapped stream. Any
 * count or position is written to the caller's out pointer only when that pointer is non-zero.
 * CopyTo moves bytes through a buffer into another IStream. Stat reports only the type and length.
 * Revert, SetSize, both lock calls and Clone throw NotSupportedException.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using STATSTG = System.Runtime.InteropServices.ComTypes.STATSTG;

namespace ComStreamContracts
{
    /// <summary>
    /// A COM IStream over a .NET stream, for IComStreamPersist. It reads, writes and seeks; its
    /// size and the stream itself are fixed: it can't be resized, cloned, locked or reverted.
    /// </summary>
    internal class ReadOnlyStream : IStream
    {
        private const int StreamType = 2;

        private readonly Stream _stream;

        public ReadOnlyStream(Stream stream)
        {
            _stream = stream;
        }

        /// <summary>
        /// Reads into pv from index 0. Fewer than cb bytes can come back, and the caller is told
        /// the count actually read.
        /// </summary>
        public void Read(byte[] pv, int cb, IntPtr pcbRead)
        {
            int read = _stream.Read(pv, 0, cb);
            if (pcbRead != IntPtr.Zero)
            {
                Marshal.WriteInt32(pcbRead, read);
            }
        }

        /// <summary>
        /// The caller is told that all cb bytes were written, since Stream.Write returns no count
        /// and either writes everything or throws.
        /// </summary>
        public void Write(byte[] pv, int cb, IntPtr pcbWritten)
        {
            _stream.Write(pv, 0, cb);
            if (pcbWritten != IntPtr.Zero)
            {
                Marshal.WriteInt32(pcbWritten, cb);
            }
        }

        public void Seek(long dlibMove, int dwOrigin, IntPtr plibNewPosition)
        {
            // The COM origin is cast straight to SeekOrigin, which works because both number
            // start, current and end as 0, 1 and 2.
            long position = _stream.Seek(dlibMove, (SeekOrigin)dwOrigin);
            if (plibNewPosition != IntPtr.Zero)
            {
                Marshal.WriteInt64(plibNewPosition, position);
            }
        }

        public void CopyTo(IStream pstm, long cb, IntPtr pcbRead, IntPtr pcbWritten)
        {
            byte[] buffer = new byte[4096];
            long copied = 0;
            // Copies at most cb bytes in 4096-byte chunks and stops early at the end of the
            // source. For cb 10000 the reads ask for 4096, 4096 and 1808 bytes, and the Min keeps
            // each request within int.
            while (copied < cb)
            {
                int read = _stream.Read(buffer, 0, (int)Math.Min(buffer.Length, cb - copied));
                if (read == 0)
                {
                    break;
                }
                pstm.Write(buffer, read, IntPtr.Zero);
                copied += read;
            }
            if (pcbRead != IntPtr.Zero)
            {
                Marshal.WriteInt64(pcbRead, copied);
            }
            if (pcbWritten != IntPtr.Zero)
            {
                Marshal.WriteInt64(pcbWritten, copied);
            }
        }

        public void Stat(out STATSTG pstatstg, int grfStatFlag)
        {
            // Only the type and the length are filled in, and grfStatFlag is not looked at; the
            // wrapped stream must be able to report its Length.
            pstatstg = new STATSTG { type = StreamType, cbSize = _stream.Length };
        }

        public void Commit(int grfCommitFlags)
        {
            _stream.Flush();
        }

        public void Revert()
        {
            throw new NotSupportedException();
        }

        public void SetSize(long libNewSize)
        {
            throw new NotSupportedException();
        }

        public void LockRegion(long libOffset, long cb, int dwLockType)
        {
            throw new NotSupportedException();
        }

        public void UnlockRegion(long libOffset, long cb, int dwLockType)
        {
            throw new NotSupportedException();
        }

        public void Clone(out IStream ppstm)
        {
            throw new NotSupportedException();
        }
    }
}
