// Example: how a fingerprint program uses Security, here on the stand-in SDK of stubs/.
// Usage: mono Example.exe NAME... (under xvfb-run -a). The template store is kept in
// LocalApplicationData/SensorVendor/SDKs; the picture and the template are saved to the current folder.
using System;
using System.IO;
using System.Linq;
using FennoLix.Misc;
using NextBiometrics.Biometrics;
using NextBiometrics.Devices;

static class Program
{
    [STAThread]
    static void Main(string[] args)
    {
        var context = new NBBiometricsContext(new NBBiometricsAlgorithmInfo(7, new Version(1, 0)));
        var template = new NBBiometricsTemplate(NBBiometricsTemplateType.Iso, NBBiometricsFingerPosition.RightIndex, new byte[] { 1, 2, 3, 4 });

        var database = new Database(context);
        database.Initialize();
        foreach (var name in args)
        {
            try
            {
                database.Add(name, template);
            }
            catch (ApplicationException e)
            {
                Console.WriteLine("{0}: {1}", name, e.Message);
            }
        }
        Console.WriteLine("Templates: {0}", string.Join("; ", database.Templates));
        if (args.Length > 0)
        {
            database.Remove(database.Templates.First(t => t.Name == args[0]));
            Console.WriteLine("Templates after removing {0}: {1}", args[0], string.Join("; ", database.Templates));
        }

        // A scan 257 pixels wide: each row of the bitmap is padded to a stride of 260.
        var format = new NBDeviceScanFormatInfo(257, 64, 500, 500);
        var scan = new NBDeviceScanResult(NBDeviceScanStatus.Ok, format, Enumerable.Range(0, 257 * 64).Select(i => (byte)(i % 257)).ToArray());
        var preview = new PreviewInfo(scan, 0);
        using (var image = ImageUtils.CreateImage(preview.Format, preview.Image))
        {
            Console.WriteLine("Picture: {0} x {1}, {2}, {3} dpi", image.Width, image.Height, image.PixelFormat, image.HorizontalResolution);
            // Nobody sits at the screen under xvfb-run, so the save dialogs are answered here; they
            // would ask before overwriting the files of an earlier run, so those go first.
            File.Delete("scan.png");
            File.Delete("template.data");
            SaveDialogUser.Answer(Path.GetFullPath("scan.png"), 4);
            ImageUtils.SaveImage(image);
        }
        SaveDialogUser.Answer(Path.GetFullPath("template.data"));
        TemplateUtils.SaveTemplate(context.SaveTemplate(template));
        Console.WriteLine("Saved scan.png and template.data");

        Console.WriteLine("Device: {0}", new DeviceInfo(false, new NBDevice("Sensor 1")));
        var verify = new BiometricInfo(new NBBiometricsVerifyResult(NBBiometricsStatus.Ok, 87));
        Console.WriteLine("Verify: {0}, score {1}", verify.Status, verify.Score);
        Console.WriteLine("Position: {0}", new PositionInfo(NBBiometricsFingerPosition.LeftThumb));
        Console.WriteLine("Security level: {0}", new SecurityLevelInfo(NBBiometricsSecurityLevel.High));
        Console.WriteLine("Template type: {0}", new TemplateTypeInfo(new NBBiometricsTemplateTypeInfo(NBBiometricsTemplateType.Ansi)));
    }
}
