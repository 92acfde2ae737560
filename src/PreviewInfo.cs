using NextBiometrics.Biometrics;

using NextBiometrics.Devices;
namespace FennoLix.Misc
{
    /// <summary>
    /// Class to encapsulate the preview information
    /// </summary>
    public class PreviewInfo
    {
        /// <summary>
        /// Holds one scan frame's status, format, raw image and finger detect value, taken from
        /// whichever scan result or preview event produced it.
        /// </summary>
        private NBDeviceScanStatus _status;

        private NBDeviceScanFormatInfo _format;

        private byte[] _image;

        private int _fingerDetectValue;

        /// <summary>
        /// Gets the status.
        /// </summary>
        /// <value>
        /// The status.
        /// </value>
        public NBDeviceScanStatus Status
        {
            get { return _status; }
        }

        /// <summary>
        /// Gets the format.
        /// </summary>
        /// <value>
        /// The format.
        /// </value>
        public NBDeviceScanFormatInfo Format
        {
            get { return _format; }
        }

        /// <summary>
        /// Gets the image.
        /// </summary>
        /// <value>
        /// The image.
        /// </value>
        public byte[] Image
        {
            get { return _image; }
        }

        /// <summary>
        /// Gets the finger detect value.
        /// </summary>
        /// <value>
        /// The finger detect value.
        /// </value>
        public int FingerDetectValue
        {
            get { return _fingerDetectValue; }
        }

        /// <summary>
        /// All public constructors funnel here; the image array is stored as given.
        /// </summary>
        private PreviewInfo(NBDeviceScanStatus status, NBDeviceScanFormatInfo format, byte[] image, int fingerDetectValue)
        {
            _status = status;
            _format = format;
            _image = image;
            _fingerDetectValue = fingerDetectValue;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PreviewInfo"/> class.
        /// </summary>
        /// <param name="result">The result.</param>
        /// <param name="fingerDetectValue">The finger detect value.</param>
        public PreviewInfo(NBDeviceScanResult result, int fingerDetectValue)
            : this(result.Status, result.Format, result.Image, fingerDetectValue)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PreviewInfo"/> class.
        /// </summary>
        /// <param name="args">The arguments.</param>
        public PreviewInfo(NBDeviceScanPreviewEventArgs args)
            : this(args.Status, args.Format, args.Image, args.FingerDetectValue)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PreviewInfo"/> class.
        /// </summary>
        /// <param name="args">The arguments.</param>
        public PreviewInfo(NBBiometricsScanPreviewEventArgs args)
            : this(args.ScanStatus, args.Format, args.Image, args.FingerDetectValue)
        {
        }
    }
}
