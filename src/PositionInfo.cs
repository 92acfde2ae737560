using NextBiometrics.Biometrics;

using System;

namespace FennoLix.Misc
{
    /// <summary>
    /// Class to encapsulate the template position type
    /// </summary>
    public class PositionInfo
    {
        /// <summary>
        /// Gets the type.
        /// </summary>
        /// <value>
        /// The type.
        /// </value>
        public NBBiometricsFingerPosition Type { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="PositionInfo" /> class.
        /// </summary>
        /// <param name="type">The type.</param>
        public PositionInfo(NBBiometricsFingerPosition type)
        {
            // Wraps a finger position so list controls display it through ToString.
            Type = type;
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        public override string ToString()
        {
            // Shows the enum member name as the list text.
            return Type.ToString();
        }
    }
}
