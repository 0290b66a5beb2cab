// Stand-in for the ICSharpCode.TextEditor package, which no registry here serves: a read-only
// text box that shows the file LoadFile loads, taking the editor settings that the forms set.
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ICSharpCode.TextEditor.Document;

namespace ICSharpCode.TextEditor
{
    public class TextEditorControl : TextBox
    {
        public BracketMatchingStyle BracketMatchingStyle { get; set; }
        public IndentStyle IndentStyle { get; set; }
        public bool ShowEOLMarkers { get; set; }
        public bool ShowInvalidLines { get; set; }
        public bool ShowSpaces { get; set; }
        public bool ShowTabs { get; set; }
        public bool ShowVRuler { get; set; }

        public TextEditorControl()
        {
            Multiline = true;
            ReadOnly = true;
            WordWrap = false;
            ScrollBars = ScrollBars.Both;
            Font = new Font(FontFamily.GenericMonospace, 9F);
        }

        public void LoadFile(string fileName)
        {
            Text = File.ReadAllText(fileName);
        }
    }
}
