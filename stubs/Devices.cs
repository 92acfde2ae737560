// Stand-in for the sensor maker's SDK (namespace NextBiometrics.Devices), which no registry serves.
// It drives no sensor: it holds only the types and members that Security, its example and its tests
// use, and each data class takes its values from its caller.
using System;

namespace NextBiometrics.Devices
{
    public enum NBDeviceScanStatus { Ok, NoFinger, Canceled }

    public class NBDevice
    {
        private readonly string _name;

        public NBDevice(string name)
        {
            _name = name;
        }

        public override string ToString()
        {
            return _name;
        }
    }

    public class NBDeviceScanFormatInfo
    {
        public NBDeviceScanFormatInfo(uint width, uint height, int horizontalResolution, int verticalResolution)
        {
            Width = width;
            Height = height;
            HorizontalResolution = horizontalResolution;
            VerticalResolution = verticalResolution;
        }

        public uint Width { get; }
        public uint Height { get; }
        public int HorizontalResolution { get; }
        public int VerticalResolution { get; }
    }

    public class NBDeviceScanResult
    {
        public NBDeviceScanResult(NBDeviceScanStatus status, NBDeviceScanFormatInfo format, byte[] image)
        {
            Status = status;
            Format = format;
            Image = image;
        }

        public NBDeviceScanStatus Status { get; }
        public NBDeviceScanFormatInfo Format { get; }
        public byte[] Image { get; }
    }

    public class NBDeviceScanPreviewEventArgs : EventArgs
    {
        public NBDeviceScanPreviewEventArgs(NBDeviceScanStatus status, NBDeviceScanFormatInfo format, byte[] image, int fingerDetectValue)
        {
            Status = status;
            Format = format;
            Image = image;
            FingerDetectValue = fingerDetectValue;
        }

        public NBDeviceScanStatus Status { get; }
        public NBDeviceScanFormatInfo Format { get; }
        public byte[] Image { get; }
        public int FingerDetectValue { get; }
    }
}
