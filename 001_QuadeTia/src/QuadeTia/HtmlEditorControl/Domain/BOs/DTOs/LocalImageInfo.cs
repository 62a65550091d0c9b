/*
 * Groups image nodes under one ProcessedImageName. The list is created empty with the object, and
 * its contents can change but the list itself cannot be replaced.
 */
#region

using System.Collections.Generic;
using HtmlAgilityPack;

#endregion

// ReSharper disable once CheckNamespace
namespace QuadeTia.HtmlEditorControl.Domain.BOs.DTOs
{
    public class LocalImageInfo
    {
        private readonly List<HtmlNode> _localImages = new List<HtmlNode>();

        public List<HtmlNode> LocalImages
        {
            get { return _localImages; }
        }

        public string ProcessedImageName { get; set; }
    }
}
