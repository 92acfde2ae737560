using System.Collections.Generic;
using NextBiometrics.Devices;

namespace FennoLix.Misc
{
    /// <summary>
    /// Encapsulate the device information
    /// This class is needed because a device object doesn't contain the information about its type (USB or SPI)
    /// </summary>
    public class DeviceInfo
    {
        private bool _isSpi;

        private NBDevice _device;

        /// <summary>
        /// Is the device SPI or USB
        /// </summary>
        public bool IsSpi
        {
            get { return _isSpi; }
            set { _isSpi = value; }
        }

        /// <summary>
        /// Gets the device.
        /// </summary>
        /// <value>
        /// The device.
        /// </value>
        public NBDevice Device
        {
            get { return _device; }
            set { _device = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceInfo"/> class.
        /// </summary>
        /// <param name="isSpi">if set to <c>true</c> [is spi].</param>
        /// <param name="device">The device.</param>
        public DeviceInfo(bool isSpi, NBDevice device)
        {
            IsSpi = isSpi;
            Device = device;
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        public override string ToString()
        {
            // Example: a USB device shows as "USB: " followed by the device's own ToString.
            return string.Format("{0}: {1}", IsSpi ? "SPI" : "USB", Device);
        }

        /// <summary>
        /// Determines whether the specified <see cref="object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
        /// <returns><c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.</returns>
        public override bool Equals(object obj)
        {
            var other = obj as DeviceInfo;

            // Two instances are equal only when both the SPI flag and the device are equal, using
            // the device type's own equality.
            return (other != null) && (IsSpi == other.IsSpi) && EqualityComparer<NBDevice>.Default.Equals(Device, other.Device);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
        /// </returns>
        public override int GetHashCode()
        {
            // Combines the same two fields that Equals compares, so equal instances get equal hash
            // codes; unchecked lets the multiplication wrap instead of throwing.
            unchecked
            {
                var hashCode = 612518936;
                hashCode = (hashCode * -1521134295) + IsSpi.GetHashCode();
                hashCode = (hashCode * -1521134295) + EqualityComparer<NBDevice>.Default.GetHashCode(Device);
                return hashCode;
            }
        }
    }
}
