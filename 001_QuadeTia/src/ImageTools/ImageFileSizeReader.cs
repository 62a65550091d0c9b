using System;

namespace ImageTools
{
    static class ImageFileSizeReader
    {
        public static System.Drawing.Size? GetImageSize(string sFileName)
        {
            System.Drawing.Image img = null;
            try
            {

                //create a temporary instance of the image
                img = System.Drawing.Image.FromFile(sFileName);

                //get the height and width
                int iImgHeight = img.Height;
                int iImgWidth = img.Width;

                //return the size
                return new System.Drawing.Size(iImgWidth, iImgHeight);
            }
            catch
            {
                // Likely not an image.

            }
            finally
            {
                // Image.FromFile keeps the file locked until the image is disposed, so disposal
                // runs on both success and failure.
                if (img != null)
                {
                    //clean up the image instance
                    img.Dispose();
                    img = null;
                }

                GC.Collect();
            }

            // Null means the file could not be loaded as an image.
            return null;
        }
    }
}
