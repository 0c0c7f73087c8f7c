using System;
using System.Windows.Forms;

namespace TextMiningTool
{
    /// <summary>
    /// The program's window: chooses an input file, shows its mined text and saves it to a file.
    /// Errors go to the ThreadException handler of Program.
    /// </summary>
    public class MainForm : Form
    {
        #region Fields

        private const String TITLE = "Text Mining Tool";
        private const String INPUT_FILTER = "Documents (pdf, doc, rtf, chm, htm, html, txt)|*.pdf;*.doc;*.rtf;*.chm;*.htm;*.html;*.txt|All files|*.*";
        private const String OUTPUT_FILTER = "Text files|*.txt|All files|*.*";

        private readonly TextBox _textBox;

        #endregion

        #region Constructors

        public MainForm()
        {
            Text = TITLE;
            Width = 800;
            Height = 600;

            _textBox = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false, Dock = DockStyle.Fill };
            Button openButton = new Button { Text = "Open...", AutoSize = true };
            Button saveButton = new Button { Text = "Save text...", AutoSize = true };
            openButton.Click += new EventHandler(OpenButton_Click);
            saveButton.Click += new EventHandler(SaveButton_Click);

            FlowLayoutPanel buttonPanel = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            buttonPanel.Controls.Add(openButton);
            buttonPanel.Controls.Add(saveButton);

            Controls.Add(_textBox);
            Controls.Add(buttonPanel);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Mines the text of a file into the window.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        public void OpenFile(String fileName)
        {
            _textBox.Text = FileMaster.GetText(fileName);
            Text = TITLE + " - " + fileName;
        }

        /// <summary>
        /// Saves the text shown to a file.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        public void SaveFile(String fileName)
        {
            FileMaster.SaveText(fileName, _textBox.Text);
        }

        #endregion

        #region Event Handlers

        private void OpenButton_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog { Filter = INPUT_FILTER })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    OpenFile(dialog.FileName);
                }
            }
        }

        private void SaveButton_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog dialog = new SaveFileDialog { Filter = OUTPUT_FILTER })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    SaveFile(dialog.FileName);
                }
            }
        }

        #endregion
    }
}
