using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace AlnoZa.AppFxApi
{
    /// <summary>
    /// Image helpers.
    /// </summary>
    public static class GraphicsUtils
    {
        /// <summary>
        /// A new width x height image of the thumbnail: the middle of the thumbnail, cut to the
        /// target's aspect ratio (which drops the black bars of a letterboxed video frame), scaled
        /// to fit.
        /// </summary>
        public static Image AdjustYouTubeThumbnail(Image image, int width, int height)
        {
            float scale = Math.Min((float)image.Width / width, (float)image.Height / height);
            float srcWidth = width * scale;
            float srcHeight = height * scale;
            RectangleF source = new RectangleF((image.Width - srcWidth) / 2, (image.Height - srcHeight) / 2, srcWidth, srcHeight);

            Bitmap result = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(result))
            {
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.DrawImage(image, new RectangleF(0, 0, width, height), source, GraphicsUnit.Pixel);
            }
            return result;
        }
    }
}
