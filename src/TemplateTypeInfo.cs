using NextBiometrics.Biometrics;
namespace FennoLix.Misc
{
    /// <summary>
    /// Class to encapsulate the template type
    /// </summary>
    public class TemplateTypeInfo
    {
        /// <summary>
        /// Gets the type.
        /// </summary>
        /// <value>
        /// The type.
        /// </value>
        public NBBiometricsTemplateTypeInfo Type { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="TemplateTypeInfo" /> class.
        /// </summary>
        /// <param name="type">The type.</param>
        public TemplateTypeInfo(NBBiometricsTemplateTypeInfo type)
        {
            // Keeps the full type info, but only its TemplateType is shown.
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
            // The list text is the template type name alone.
            return Type.TemplateType.ToString();
        }
    }
}
