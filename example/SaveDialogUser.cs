using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

/// <summary>
/// Answers the next save dialog as its user would, for runs under xvfb-run where nobody sits at the
/// screen and SendKeys reaches no dialog: a timer started before the dialog finds it as the last open
/// form, picks the file type, types the file name and presses the button.
/// </summary>
static class SaveDialogUser
{
    public static void Answer(string fileName, int filterIndex = 1, string buttonText = "Save")
    {
        var timer = new Timer { Interval = 200 };
        timer.Tick += (sender, e) =>
        {
            var forms = Application.OpenForms;
            var controls = forms.Count == 0 ? new List<Control>() : All(forms[forms.Count - 1]).ToList();
            var button = controls.OfType<Button>().FirstOrDefault(b => b.Text == buttonText);
            if (button == null)
            {
                return;
            }

            timer.Dispose();
            var boxes = controls.OfType<ComboBox>().Where(c => c.GetType() == typeof(ComboBox)).ToList();
            var nameBox = boxes.First(c => c.Text == "");
            boxes.First(c => c != nameBox).SelectedIndex = filterIndex - 1;
            nameBox.Text = fileName;
            button.PerformClick();
        };
        timer.Start();
    }

    static IEnumerable<Control> All(Control parent)
    {
        foreach (Control child in parent.Controls)
        {
            yield return child;
            foreach (var grandchild in All(child))
            {
                yield return grandchild;
            }
        }
    }
}
