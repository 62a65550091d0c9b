/*
 * Turns raw HTML bytes into a string by choosing an encoding in three stages. The first stage is a
 * byte order mark. The second is a byte-pattern guess over the leading bytes, and the third is a
 * charset or encoding declaration found in those bytes. The first stage that decides also decodes
 * and returns. Input that no stage settles is read with Encoding.Default.
 */
using System;
using System.Text;

namespace App.TextEncoding
{
    internal static class TextDecoder
    {

        #region [ Get Encoding from HTML Text ]

        /// <summary>
        /// Decodes HTML bytes by BOM (Byte Order Mark), by byte pattern or by a declared charset/encoding. 
        /// Falls back to the system default encoding. 
        /// </summary>
        public static void DecodeBytes(byte[] bytesHtml, out string strHtml, int downcast = 1000)
        {

            //EF BB BF UTF-8 
            //FF FE UTF-16, little endian 
            //FE FF UTF-16, big endian 
            //FF FE 00 00 UTF-32, little endian 
            //00 00 FE FF UTF-32, big-endian
            //2B 2F 76 38 UTF-7 000

            if (bytesHtml.Length >= 4 && bytesHtml[0] == 0x00 && bytesHtml[1] == 0x00 && bytesHtml[2] == 0xFE && bytesHtml[3] == 0xFF)
                //00 00 FE FF
                strHtml = System.Text.Encoding.GetEncoding("utf-32BE").GetString(bytesHtml, 4, bytesHtml.Length - 4);
            else
                if (bytesHtml.Length >= 4 && bytesHtml[0] == 0xFF && bytesHtml[1] == 0xFE && bytesHtml[2] == 0x00 && bytesHtml[3] == 0x00)
                    //FF FE 00 00
                    strHtml = System.Text.Encoding.UTF32.GetString(bytesHtml, 4, bytesHtml.Length - 4);
                else
                    if (bytesHtml.Length >= 2 && bytesHtml[0] == 0xFE && bytesHtml[1] == 0xFF)
                        //FE FF
                        strHtml = System.Text.Encoding.BigEndianUnicode.GetString(bytesHtml, 2, bytesHtml.Length - 2);
                    else
                        if (bytesHtml.Length >= 2 && bytesHtml[0] == 0xFF && bytesHtml[1] == 0xFE)
                            //FF FE
                            strHtml = System.Text.Encoding.Unicode.GetString(bytesHtml, 2, bytesHtml.Length - 2);
                        else
                            if (bytesHtml.Length >= 3 && bytesHtml[0] == 0xEF && bytesHtml[1] == 0xBB && bytesHtml[2] == 0xBF)
                                //EF BB BF
                                strHtml = System.Text.Encoding.UTF8.GetString(bytesHtml, 3, bytesHtml.Length - 3);
                            else
                                if (bytesHtml.Length >= 3 && bytesHtml[0] == 0x2B && bytesHtml[1] == 0x2F && bytesHtml[2] == 0x76)
                                    //+/v
                                    strHtml = System.Text.Encoding.UTF7.GetString(bytesHtml, 3, bytesHtml.Length - 3);
                                else {
                                    // Zero, or a value larger than the array, means the whole
                                    // array is scanned.
                                    if (downcast == 0 || downcast > bytesHtml.Length)
                                        downcast = bytesHtml.Length;

                                    int i = 0;
                                    bool utf8 = false;
                                    // Checks lead bytes and their required continuation bytes for
                                    // well-formed UTF-8 sequences. The bound downcast - 4 keeps
                                    // the lookahead up to i + 3 inside the scanned part, so the
                                    // last few bytes are never examined. utf8 ends true only if at
                                    // least one multi-byte sequence was seen and no invalid byte
                                    // was met. Pure ASCII therefore does not select UTF-8 here.
                                    while (i < downcast - 4) {
                                        // all of these are UTF-8, no need other check.
                                        if (bytesHtml[i] <= 0x7F)
                                            i += 1;
                                        else if (bytesHtml[i] >= 0xC2 && bytesHtml[i] <= 0xDF && bytesHtml[i + 1] >= 0x80 &&
                                            bytesHtml[i + 1] < 0xC0) {
                                            i += 2;
                                            utf8 = true;
                                        }
                                        else if (bytesHtml[i] >= 0xE0 && bytesHtml[i] <= 0xEF && bytesHtml[i + 1] >= 0x80 &&
                                            bytesHtml[i + 1] < 0xC0 &&
                                            bytesHtml[i + 2] >= 0x80 && bytesHtml[i + 2] < 0xC0) {
                                            i += 3;
                                            utf8 = true;
                                        }
                                        else if (bytesHtml[i] >= 0xF0 && bytesHtml[i] <= 0xF4 && bytesHtml[i + 1] >= 0x80 &&
                                            bytesHtml[i + 1] < 0xC0 &&
                                            bytesHtml[i + 2] >= 0x80 && bytesHtml[i + 2] < 0xC0 &&
                                             bytesHtml[i + 3] >= 0x80 && bytesHtml[i + 3] < 0xC0) {
                                            i += 4;
                                            utf8 = true;
                                        }
                                        else {
                                            utf8 = false;
                                            break;
                                        }
                                    }
                                    if (utf8) {
                                        strHtml = System.Text.Encoding.UTF8.GetString(bytesHtml);
                                        return;
                                    }

                                    // Counts zero bytes at even positions, where big-endian UTF-16
                                    // puts the high byte of ASCII-range characters. The ratio
                                    // divides by downcast even though only half the positions are
                                    // sampled. Example: with downcast 1000, 101 zeros gives 0.101,
                                    // which is above 0.1, so the bytes are read as big-endian
                                    // UTF-16.
                                    int cn = 0;
                                    for (i = 0; i < downcast; i = i + 2) {
                                        if (bytesHtml[i] == 0x00)
                                            cn++;
                                    }
                                    if (((double)cn / downcast) > 0.1) {
                                        strHtml = System.Text.Encoding.BigEndianUnicode.GetString(bytesHtml);
                                        return;
                                    }

                                    // The same test at odd positions detects little-endian UTF-16.
                                    // It runs only after the big-endian test has failed.
                                    cn = 0;
                                    for (i = 1; i < downcast; i = i + 2) {
                                        if (bytesHtml[i] == 0x00)
                                            cn++;
                                    }
                                    if (((double)cn / downcast) > 0.1) {
                                        strHtml = System.Text.Encoding.Unicode.GetString(bytesHtml);
                                        return;
                                    }

                                    // look for "charset=" or "encoding="
                                    bool hasChrSet = false;
                                    // Searches byte by byte, accepting upper- or lower-case
                                    // letters, for the two keywords named in the comments below.
                                    // The bound downcast - 9 keeps the nine-byte lookahead in
                                    // range. On a hit, i is left at the keyword's first byte.
                                    for (i = 0; i < (downcast - 9); i++) {
                                        if (((bytesHtml[i] == 0x63) || (bytesHtml[i] == 0x43)) &&
                                            ((bytesHtml[i + 1] == 0x68) || (bytesHtml[i + 1] == 0x48)) &&
                                            ((bytesHtml[i + 2] == 0x61) || (bytesHtml[i + 2] == 0x41)) &&
                                            ((bytesHtml[i + 3] == 0x72) || (bytesHtml[i + 3] == 0x52)) &&
                                            ((bytesHtml[i + 4] == 0x73) || (bytesHtml[i + 4] == 0x53)) &&
                                            ((bytesHtml[i + 5] == 0x65) || (bytesHtml[i + 5] == 0x45)) &&
                                            ((bytesHtml[i + 6] == 0x74) || (bytesHtml[i + 6] == 0x54)) &&
                                            (bytesHtml[i + 7] == 0x3D)) { // "charset="
                                            hasChrSet = true;
                                            break;
                                        }

                                        if (((bytesHtml[i] == 0x65) || (bytesHtml[i] == 0x45)) &&
                                            ((bytesHtml[i + 1] == 0x6e) || (bytesHtml[i + 1] == 0x4E)) &&
                                            ((bytesHtml[i + 2] == 0x63) || (bytesHtml[i + 2] == 0x43)) &&
                                            ((bytesHtml[i + 3] == 0x6f) || (bytesHtml[i + 3] == 0x4F)) &&
                                            ((bytesHtml[i + 4] == 0x64) || (bytesHtml[i + 4] == 0x44)) &&
                                            ((bytesHtml[i + 5] == 0x69) || (bytesHtml[i + 5] == 0x49)) &&
                                            ((bytesHtml[i + 6] == 0x6e) || (bytesHtml[i + 6] == 0x4E)) &&
                                            ((bytesHtml[i + 7] == 0x67) || (bytesHtml[i + 7] == 0x47)) &&
                                            (bytesHtml[i + 8] == 0x3D)) { // "encoding="
                                            hasChrSet = true;
                                            break;
                                        }
                                    }

                                    // The first byte shows which keyword matched, so i skips 8
                                    // bytes past "charset=" or 9 bytes past "encoding=". One quote
                                    // byte directly after the equals sign is skipped as well.
                                    if (hasChrSet) {
                                        if (bytesHtml[i] == 0x63 || bytesHtml[i] == 0x43)
                                            i += 8;
                                        else
                                            i += 9;
                                        if ((bytesHtml[i] == 0x22) || (bytesHtml[i] == 0x27))
                                            i++;

                                        // The name runs from j up to the first byte outside the
                                        // allowed set, or up to the end of the scanned part. So a
                                        // quoted "utf-8" stops at its closing quote. The name is
                                        // empty when no allowed byte follows.
                                        int j = i;
                                        // allowed charset name char    AZaz09-_
                                        for (; i < downcast; ++i) {
                                            if (bytesHtml[i] != 0x5f && bytesHtml[i] != 0x2d &&
                                                (bytesHtml[i] < 0x30 || bytesHtml[i] > 0x39) &&
                                                (bytesHtml[i] < 0x61 || bytesHtml[i] > 0x7A) &&
                                                (bytesHtml[i] < 0x41 || bytesHtml[i] > 0x5A))
                                                break;
                                        }
                                        byte[] tmpbt = new byte[i - j];
                                        Array.Copy(bytesHtml, j, tmpbt, 0, i - j);
                                        try {
                                            string encodingName = System.Text.Encoding.ASCII.GetString(tmpbt);
                                            // GetEncoding throws for an unknown or empty name.
                                            // That error is caught, and decoding falls through to
                                            // the default. A result equal to UTF-7, either UTF-16
                                            // or little-endian UTF-32 is not used either, and also
                                            // falls through.
                                            Encoding detectEncoding = Encoding.GetEncoding(encodingName);
                                            if (!object.Equals(detectEncoding, System.Text.Encoding.UTF7) &&
                                                !object.Equals(detectEncoding, System.Text.Encoding.Unicode) &&
                                                !object.Equals(detectEncoding, System.Text.Encoding.BigEndianUnicode) &&
                                                !object.Equals(detectEncoding, System.Text.Encoding.UTF32)) {
                                                strHtml = detectEncoding.GetString(bytesHtml);
                                                return;
                                            }
                                        }
                                        catch {
                                            // ignored
                                        }
                                    }
                                    // Reached when no stage decided or the declared name was
                                    // rejected. Encoding.Default depends on the runtime and the
                                    // system settings.
                                    strHtml = System.Text.Encoding.Default.GetString(bytesHtml);
                                }
        }
        #endregion

    }


}
