/*
 * Lets the user pick a file and writes a serialized template's bytes to it unchanged.
 */
using System.IO;
using System.Windows.Forms;

namespace FennoLix.Misc
{
    public static class TemplateUtils
    {
        /// <summary>
        /// Saves the template.
        /// </summary>
        /// <param name="template">The template.</param>
        public static void SaveTemplate(byte[] template)
        {
            if (template != null)
            {
                var dialog = new SaveFileDialog
                {
                    Filter = "Template Data|*.data",
                    Title = "Save Template File"
                };
                dialog.ShowDialog();

                // A cancelled dialog leaves FileName empty, so nothing is written.
                if (!string.IsNullOrEmpty(dialog.FileName))
                {
                    File.WriteAllBytes(dialog.FileName, template);
                }
            }
        }
    }
}
