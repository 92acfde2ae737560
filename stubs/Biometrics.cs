// Stand-in for the sensor maker's SDK (namespace NextBiometrics.Biometrics), which no registry serves.
// It matches no finger: it holds only the types and members that Security, its example and its tests
// use, and each data class takes its values from its caller. The context's SaveTemplate and
// LoadTemplate round-trip a template's position and data.
using System;
using System.Linq;
using NextBiometrics.Devices;

namespace NextBiometrics.Biometrics
{
    public enum NBBiometricsStatus { Ok, Failed }

    public enum NBBiometricsTemplateType { Proprietary, Iso, Ansi }

    public enum NBBiometricsFingerPosition { Unknown, RightThumb, RightIndex, LeftThumb, LeftIndex }

    public enum NBBiometricsSecurityLevel { Low, Normal, High }

    public class NBBiometricsTemplate
    {
        public NBBiometricsTemplate(NBBiometricsTemplateType type, NBBiometricsFingerPosition position, byte[] data)
        {
            Type = type;
            Position = position;
            Data = data;
        }

        public NBBiometricsTemplateType Type { get; }
        public NBBiometricsFingerPosition Position { get; }
        public byte[] Data { get; }
    }

    public class NBBiometricsTemplateTypeInfo
    {
        public NBBiometricsTemplateTypeInfo(NBBiometricsTemplateType templateType)
        {
            TemplateType = templateType;
        }

        public NBBiometricsTemplateType TemplateType { get; }
    }

    public class NBBiometricsAlgorithmInfo
    {
        public NBBiometricsAlgorithmInfo(int id, Version version)
        {
            Id = id;
            Version = version;
        }

        public int Id { get; }
        public Version Version { get; }
    }

    public class NBBiometricsContext
    {
        public NBBiometricsContext(NBBiometricsAlgorithmInfo algorithmInfo)
        {
            AlgorithmInfo = algorithmInfo;
        }

        public NBBiometricsAlgorithmInfo AlgorithmInfo { get; }

        /// <summary>
        /// The stored form is one byte of finger position followed by the template's data.
        /// </summary>
        public byte[] SaveTemplate(NBBiometricsTemplate template)
        {
            return new[] { (byte)template.Position }.Concat(template.Data).ToArray();
        }

        public NBBiometricsTemplate LoadTemplate(NBBiometricsTemplateType type, byte[] data)
        {
            return new NBBiometricsTemplate(type, (NBBiometricsFingerPosition)data[0], data.Skip(1).ToArray());
        }
    }

    public class NBBiometricsCreateEnrollTemplateResult
    {
        public NBBiometricsCreateEnrollTemplateResult(NBBiometricsStatus status, NBBiometricsTemplate template)
        {
            Status = status;
            Template = template;
        }

        public NBBiometricsStatus Status { get; }
        public NBBiometricsTemplate Template { get; }
    }

    public class NBBiometricsExtractResult
    {
        public NBBiometricsExtractResult(NBBiometricsStatus status, NBBiometricsTemplate template)
        {
            Status = status;
            Template = template;
        }

        public NBBiometricsStatus Status { get; }
        public NBBiometricsTemplate Template { get; }
    }

    public class NBBiometricsVerifyResult
    {
        public NBBiometricsVerifyResult(NBBiometricsStatus status, int score)
        {
            Status = status;
            Score = score;
        }

        public NBBiometricsStatus Status { get; }
        public int Score { get; }
    }

    public class NBBiometricsIdentifyResult
    {
        public NBBiometricsIdentifyResult(NBBiometricsStatus status, int score, object templateId)
        {
            Status = status;
            Score = score;
            TemplateId = templateId;
        }

        public NBBiometricsStatus Status { get; }
        public int Score { get; }
        public object TemplateId { get; }
    }

    public class NBBiometricsScanPreviewEventArgs : EventArgs
    {
        public NBBiometricsScanPreviewEventArgs(NBDeviceScanStatus scanStatus, NBDeviceScanFormatInfo format, byte[] image, int fingerDetectValue)
        {
            ScanStatus = scanStatus;
            Format = format;
            Image = image;
            FingerDetectValue = fingerDetectValue;
        }

        public NBDeviceScanStatus ScanStatus { get; }
        public NBDeviceScanFormatInfo Format { get; }
        public byte[] Image { get; }
        public int FingerDetectValue { get; }
    }
}
