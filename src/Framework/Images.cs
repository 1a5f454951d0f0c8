using System.Drawing;

namespace IXVEVO.GARROLOR.Framework.Services
{
    /// <summary>
    /// The service's own images.
    /// </summary>
    public static class Images
    {
        /// <summary>
        /// A blank 256 x 256 thumbnail (white, with a light grey frame) for records that have no
        /// thumbnail of their own. Each read gives a new bitmap, so what one caller draws on it
        /// does not show up for the next.
        /// </summary>
        public static Bitmap placeholderThumbnail
        {
            get
            {
                var bitmap = new Bitmap(256, 256);
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    g.Clear(Color.White);
                    using (var pen = new Pen(Color.LightGray, 4f))
                    {
                        g.DrawRectangle(pen, 2, 2, 251, 251);
                    }
                }
                return bitmap;
            }
        }
    }
}
