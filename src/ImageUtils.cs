/*
 * Turns a raw 8-bit scan buffer into a grayscale bitmap and lets the user save any image to a
 * file. CreateImage copies the scan rows into the bitmap's locked pixel memory, adds padding at
 * the end of each row, and then sets a gray palette and the resolution.
 */
using NextBiometrics.Devices;
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Drawing.Imaging;
using System.Windows.Forms;
namespace FennoLix.Misc
{
    /// <summary>
    /// Class to work with Image
    /// </summary>
    public static class ImageUtils
    {
        /// <summary>
        /// Creates the image.
        /// </summary>
        /// <param name="format">The format.</param>
        /// <param name="image">The image.</param>
        /// <returns></returns>
        public static Bitmap CreateImage(NBDeviceScanFormatInfo format, byte[] image)
        {
            // The source buffer must hold at least Width × Height bytes, one byte per pixel with
            // no padding between rows, or the copy below runs past its end.
            Bitmap bitmap = new Bitmap((int)format.Width, (int)format.Height, PixelFormat.Format8bppIndexed);

            BitmapData bitmapData = bitmap.LockBits(
                new Rectangle(0, 0, (int)format.Width, (int)format.Height),
                ImageLockMode.WriteOnly, PixelFormat.Format8bppIndexed);

            int stride = bitmapData.Stride;

            // GDI+ rounds each row up to a multiple of 4 bytes: a width of 250 gives a stride of
            // 252 and a padding of 2 bytes per row.
            int offset = stride - (int)format.Width;
            IntPtr ptr = bitmapData.Scan0;
            int scanBytes = stride * (int)format.Height;

            int posSrc = 0, posScan = 0;
            // A staging buffer laid out like the bitmap, including row padding, so that one
            // Marshal.Copy can fill the locked memory.
            byte[] pixelValues = new byte[scanBytes];

            for (int y = 0; y < (int)format.Height; y++)
            {
                for (int x = 0; x < (int)format.Width; x++)
                {
                    pixelValues[posScan++] = image[posSrc++];
                }

                // Skips the padding, so with width 250 the second row starts at index 252 rather
                // than 250.
                posScan += offset;
            }

            Marshal.Copy(pixelValues, 0, ptr, scanBytes);

            bitmap.UnlockBits(bitmapData);

            ColorPalette grayscalePalette;

            // ColorPalette has no public constructor, so a palette is taken from a throwaway 8-bit
            // bitmap.
            using (Bitmap tmpBitmap = new Bitmap(1, 1, PixelFormat.Format8bppIndexed))
            {
                grayscalePalette = tmpBitmap.Palette;
            }

            // Maps each index to the matching gray level, from 0 for black to 255 for white;
            // because Palette returns a copy, it must be assigned back to take effect.
            for (int i = 0; i < 256; i++)
            {
                grayscalePalette.Entries[i] = Color.FromArgb(i, i, i);
            }

            // Set palette back
            bitmap.Palette = grayscalePalette;

            // Set resolution
            bitmap.SetResolution(format.HorizontalResolution, format.VerticalResolution);

            return bitmap;
        }

        public static void SaveImage(Image image)
        {
            if (image != null)
            {
                var dialog = new SaveFileDialog
                {
                    Filter = "Bitmap Image|*.bmp|GIF Image|*.gif|JPEG Image|*.jpg|PNG Image|*.png",
                    Title = "Save Image File"
                };
                dialog.ShowDialog();

                // A cancelled dialog leaves FileName empty, and that is the case this check skips,
                // instead of checking the dialog's result.
                if (!string.IsNullOrEmpty(dialog.FileName))
                {
                    using (var stream = dialog.OpenFile())
                    {
                        // FilterIndex counts from 1 in the order of the Filter string: bmp, gif,
                        // jpg, png.
                        switch (dialog.FilterIndex)
                        {
                            //bmp
                            case 1:
                                image.Save(stream, ImageFormat.Bmp);
                                break;
                            //gif
                            case 2:
                                image.Save(stream, ImageFormat.Gif);
                                break;
                            //jpg
                            case 3:
                                image.Save(stream, ImageFormat.Jpeg);
                                break;
                            //png
                            case 4:
                                image.Save(stream, ImageFormat.Png);
                                break;
                        }
                    }
                }
            }
        }
    }
}
