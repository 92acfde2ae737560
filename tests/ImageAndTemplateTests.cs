/*
 * Tests for ImageUtils and TemplateUtils: SaveDialogUser.Answer sets in advance the file name,
 * filter index and button the save dialog will return. Each test then inspects its own newly
 * created empty folder for what was written.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using NextBiometrics.Devices;
using Xunit;

namespace FennoLix.Misc.Tests
{
    public class ImageAndTemplateTests
    {
        readonly string _folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;

        /// <summary>
        /// The scan has 15 bytes (0, 17, …, 238), one per pixel of a 5×3 image, and every value is
        /// distinct.
        /// </summary>
        static readonly byte[] Scan = Enumerable.Range(0, 15).Select(i => (byte)(i * 17)).ToArray();

        static Bitmap CreateImage()
        {
            // The asserts at 283–286 show that the arguments are width 5, height 3, and horizontal
            // and vertical resolution 300 and 200.
            return ImageUtils.CreateImage(new NBDeviceScanFormatInfo(5, 3, 300, 200), Scan);
        }

        [Fact]
        public void CreateImageGivesAGreyBitmapOfTheScan()
        {
            using (var image = CreateImage())
            {
                Assert.Equal(new Size(5, 3), image.Size);
                Assert.Equal(PixelFormat.Format8bppIndexed, image.PixelFormat);
                Assert.Equal(300, image.HorizontalResolution);
                Assert.Equal(200, image.VerticalResolution);
                // The palette must be a 256-step grey ramp, so pixel value i shows as grey
                // (i,i,i).
                Assert.Equal(Enumerable.Range(0, 256).Select(i => Color.FromArgb(i, i, i)), image.Palette.Entries);

                var data = image.LockBits(new Rectangle(0, 0, 5, 3), ImageLockMode.ReadOnly, PixelFormat.Format8bppIndexed);
                var pixels = new byte[data.Stride * 3];
                System.Runtime.InteropServices.Marshal.Copy(data.Scan0, pixels, 0, pixels.Length);
                image.UnlockBits(data);
                // GDI+ pads each row to a multiple of four bytes, so a 5-pixel row takes 8; the
                // check at 294 takes the first 5 bytes of each row to drop that padding.
                Assert.Equal(8, data.Stride);
                Assert.Equal(Scan, Enumerable.Range(0, 3).SelectMany(y => pixels.Skip(y * 8).Take(5)));
            }
        }

        [Theory]
        [InlineData(1, "Bmp")]
        [InlineData(2, "Gif")]
        [InlineData(3, "Jpeg")]
        [InlineData(4, "Png")]
        public void SaveImageWritesTheChosenType(int filterIndex, string format)
        {
            using (var image = CreateImage())
            {
                // The name has no extension and the filter index picks the format, so the test
                // finds the file by listing the folder, and Single requires that exactly one file
                // was written.
                SaveDialogUser.Answer(Path.Combine(_folder, "scan"), filterIndex);
                ImageUtils.SaveImage(image);
            }

            using (var saved = Image.FromFile(Directory.GetFiles(_folder).Single()))
            {
                Assert.Equal(format, new ImageFormatConverter().ConvertToString(saved.RawFormat));
                Assert.Equal(new Size(5, 3), saved.Size);
            }
        }

        [Fact]
        public void SaveTemplateWritesTheBytes()
        {
            var fileName = Path.Combine(_folder, "template.data");

            SaveDialogUser.Answer(fileName);
            TemplateUtils.SaveTemplate(new byte[] { 4, 2, 0 });

            // The file must hold the bytes exactly, with nothing added.
            Assert.Equal(new byte[] { 4, 2, 0 }, File.ReadAllBytes(fileName));
        }

        [Fact]
        public void ACancelledDialogWritesNothing()
        {
            // "Cancel" as the third argument dismisses the dialog, so neither save may create a
            // file.
            SaveDialogUser.Answer(Path.Combine(_folder, "scan.png"), 4, "Cancel");
            using (var image = CreateImage())
            {
                ImageUtils.SaveImage(image);
            }
            SaveDialogUser.Answer(Path.Combine(_folder, "template.data"), 1, "Cancel");
            TemplateUtils.SaveTemplate(new byte[] { 1 });

            Assert.Empty(Directory.GetFiles(_folder));
        }
    }
}
