/*
 * Maps a file extension to an image MIME type string. It lowercases the extension, strips one
 * leading dot and looks it up in a fixed table, where several aliases can share one result. Any
 * extension not in the table returns null, so callers must handle a null result.
 */
using System;

namespace App.TableCellStyles
{
    internal static class MimeTypeResolver
    {
        public static string GetMimeType(string extension)
        {
            // A null extension throws here. Example: ".JPG" becomes ".jpg", then "jpg", which
            // returns "image/jpeg".
            extension = extension.ToLower();
            // Only one dot is removed, so "..png" stays ".png", matches no case and returns null.
            // An empty string also stays empty and falls through to null.
            if (extension.StartsWith("."))
                extension = extension.Remove(0, 1);

            // Aliases are grouped: "jfif", "jfif-tbnl", "jpe", "jpeg" and "jpg" all give
            // "image/jpeg". Some separate groups share a type as well: "pm" and "xpm" both give
            // "image/x-xpixmap", and "turbot" and "flo" both give "image/florian". Only image
            // types are listed, and the match is on the whole string, so "jpgx" does not match.
            switch (extension)
            {
                case "gif":
                    return "image/gif";
                case "jfif":
                case "jfif-tbnl":
                case "jpe":
                case "jpeg":
                case "jpg":
                    return "image/jpeg";
                case "png":
                case "x-png":
                    return "image/png";
                case "ico":
                    return "image/x-icon";
                case "bm":
                case "bmp":
                    return "image/bmp";
                case "tif":
                case "tiff":
                    return "image/tiff";
                case "jut":
                    return "image/jutvision";
                case "mcf":
                    return "image/vasa";
                case "nap":
                case "naplps":
                    return "image/naplps";
                case "nif":
                case "niff":
                    return "image/x-niff";
                case "pbm":
                    return "image/x-portable-bitmap";
                case "pct":
                    return "image/x-pict";
                case "pcx":
                    return "image/x-pcx";
                case "pgm":
                    return "image/x-portable-graymap";
                case "pic":
                case "pict":
                    return "image/pict";
                case "pm":
                    return "image/x-xpixmap";
                case "pnm":
                    return "image/x-portable-anymap";
                case "ppm":
                    return "image/x-portable-pixmap";
                case "qif":
                case "qti":
                case "qtif":
                    return "image/x-quicktime";
                case "ras":
                case "rast":
                    return "image/cmu-raster";
                case "rf":
                    return "image/vnd.rn-realflash";
                case "rgb":
                    return "image/x-rgb";
                case "rp":
                    return "image/vnd.rn-realpix";
                case "svf":
                    return "image/vnd.dwg";
                case "turbot":
                    return "image/florian";
                case "wbmp":
                    return "image/vnd.wap.wbmp";
                case "xbm":
                    return "image/x-xbitmap";
                case "xif":
                    return "image/vnd.xiff";
                case "xpm":
                    return "image/x-xpixmap";
                case "jps":
                    return "image/x-jps";
                case "ief":
                case "iefs":
                    return "image/ief";
                case "art":
                    return "image/x-jg";
                case "dwg":
                case "dxf":
                    return "image/x-dwg";
                case "fif":
                    return "image/fif";
                case "flo":
                    return "image/florian";
                case "fpx":
                    return "image/vnd.fpx";
                case "g3":
                    return "image/g3fax";
                case "xwd":
                    return "image/x-xwd";
            }

            // Reached for every extension not in the table, including non-image ones such as
            // "txt".
            return null;
        }
    }
}
