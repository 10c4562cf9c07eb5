/*
 * Lists the given theme names above an OK button and exposes the chosen name.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using MelnoNo.Shared.Common_Forms;

namespace SkpWriterGUI
{
    /// <summary>
    /// Lets the user pick one of the appearance themes of a file; the first is chosen at start.
    /// </summary>
    public class ThemeSelect : TemplateDialogForm
    {
        private readonly ListBox _listThemes = new ListBox();

        public ThemeSelect(List<string> themes)
        {
            Button btnOk = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            _listThemes.Dock = DockStyle.Fill;
            _listThemes.Items.AddRange(themes.ToArray());
            // With an empty list nothing is selected, and SelectedTheme gives null.
            if (themes.Count > 0)
                _listThemes.SelectedIndex = 0;
            // Closes without setting DialogResult here, unlike the OK button, so a caller checking
            // for DialogResult.OK does not treat a double click as a confirmation.
            _listThemes.DoubleClick += (s, e) => Close();
            Controls.Add(btnOk);
            btnOk.BringToFront();
            Controls.Add(_listThemes);
            // Brought to the front last, so it docks after the bottom-docked button and Fill takes
            // only the space left above it.
            _listThemes.BringToFront();
            Text = "Appearance theme";
            Description = "The file has several appearance themes. Choose the one to convert.";
            AcceptButton = btnOk;
            StartPosition = FormStartPosition.CenterScreen;
        }

        public string SelectedTheme
        {
            get { return (string)_listThemes.SelectedItem; }
        }
    }
}
