/*
 * Tests for the wrapper types that reduce several result and frame types each to one shape: values
 * a source doesn't carry come out as 0 or null. DeviceInfo adds a bus label and equality, and the
 * option entries show their enum's name.
 */
using NextBiometrics.Biometrics;
using NextBiometrics.Devices;
using Xunit;

namespace FennoLix.Misc.Tests
{
    public class InfoTests
    {
        [Fact]
        public void BiometricInfoGivesOneViewOfEachResult()
        {
            var template = new NBBiometricsTemplate(NBBiometricsTemplateType.Iso, NBBiometricsFingerPosition.RightIndex, new byte[] { 1 });

            var enroll = new BiometricInfo(new NBBiometricsCreateEnrollTemplateResult(NBBiometricsStatus.Ok, template));
            var extract = new BiometricInfo(new NBBiometricsExtractResult(NBBiometricsStatus.Failed, template));
            var verify = new BiometricInfo(new NBBiometricsVerifyResult(NBBiometricsStatus.Ok, 42));
            var identify = new BiometricInfo(new NBBiometricsIdentifyResult(NBBiometricsStatus.Ok, 77, "bob"));

            // NBBiometricsTemplate has no Equals of its own, so these checks require BiometricInfo
            // to pass on the very template instance it was given.
            Assert.Equal(new object[] { NBBiometricsStatus.Ok, template, 0, null }, new[] { enroll.Status, enroll.Template, enroll.Score, enroll.TemplateId });
            Assert.Equal(new object[] { NBBiometricsStatus.Failed, template, 0, null }, new[] { extract.Status, extract.Template, extract.Score, extract.TemplateId });
            Assert.Equal(new object[] { NBBiometricsStatus.Ok, null, 42, null }, new[] { verify.Status, verify.Template, verify.Score, verify.TemplateId });
            Assert.Equal(new object[] { NBBiometricsStatus.Ok, null, 77, "bob" }, new[] { identify.Status, identify.Template, identify.Score, identify.TemplateId });
        }

        [Fact]
        public void PreviewInfoGivesOneViewOfEachFrame()
        {
            var format = new NBDeviceScanFormatInfo(2, 1, 500, 500);
            var image = new byte[] { 3, 4 };

            // NBDeviceScanResult carries no finger-detect value, so PreviewInfo takes it as a
            // separate argument (11); the two event-args types bring their own (22 and 33).
            var scan = new PreviewInfo(new NBDeviceScanResult(NBDeviceScanStatus.Ok, format, image), 11);
            var device = new PreviewInfo(new NBDeviceScanPreviewEventArgs(NBDeviceScanStatus.NoFinger, format, image, 22));
            var biometrics = new PreviewInfo(new NBBiometricsScanPreviewEventArgs(NBDeviceScanStatus.Canceled, format, image, 33));

            Assert.Equal(new object[] { NBDeviceScanStatus.Ok, format, image, 11 }, new object[] { scan.Status, scan.Format, scan.Image, scan.FingerDetectValue });
            Assert.Equal(new object[] { NBDeviceScanStatus.NoFinger, format, image, 22 }, new object[] { device.Status, device.Format, device.Image, device.FingerDetectValue });
            Assert.Equal(new object[] { NBDeviceScanStatus.Canceled, format, image, 33 }, new object[] { biometrics.Status, biometrics.Format, biometrics.Image, biometrics.FingerDetectValue });
        }

        [Fact]
        public void DeviceInfoShowsItsBusAndComparesByBusAndDevice()
        {
            var sensor = new NBDevice("Sensor 1");

            // false gives the "USB" prefix and true gives "SPI", followed by the device's name.
            Assert.Equal("USB: Sensor 1", new DeviceInfo(false, sensor).ToString());
            Assert.Equal("SPI: Sensor 1", new DeviceInfo(true, sensor).ToString());
            Assert.Equal(new DeviceInfo(true, sensor), new DeviceInfo(true, sensor));
            Assert.Equal(new DeviceInfo(true, sensor).GetHashCode(), new DeviceInfo(true, sensor).GetHashCode());
            Assert.NotEqual(new DeviceInfo(false, sensor), new DeviceInfo(true, sensor));
            // A separate NBDevice with the same name must count as different, so equality depends
            // on the device object and the bus together.
            Assert.NotEqual(new DeviceInfo(true, sensor), new DeviceInfo(true, new NBDevice("Sensor 1")));
        }

        [Fact]
        public void OptionEntriesShowTheirValuesName()
        {
            Assert.Equal("LeftThumb", new PositionInfo(NBBiometricsFingerPosition.LeftThumb).ToString());
            Assert.Equal("High", new SecurityLevelInfo(NBBiometricsSecurityLevel.High).ToString());
            Assert.Equal("Ansi", new TemplateTypeInfo(new NBBiometricsTemplateTypeInfo(NBBiometricsTemplateType.Ansi)).ToString());
        }
    }
}
