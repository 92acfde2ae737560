using NextBiometrics.Biometrics;
namespace FennoLix.Misc
{
    /// <summary>
    /// Class to encapsulate the security level
    /// </summary>
    public class SecurityLevelInfo
    {
        /// <summary>
        /// Gets the type.
        /// </summary>
        /// <value>
        /// The type.
        /// </value>
        public NBBiometricsSecurityLevel Type { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SecurityLevelInfo" /> class.
        /// </summary>
        /// <param name="type">The type.</param>
        public SecurityLevelInfo(NBBiometricsSecurityLevel type)
        {
            // Wraps a security level so list controls display it through ToString.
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
