// Stand-in for the ICSharpCode.TextEditor package: the settings enums that the forms use.
namespace ICSharpCode.TextEditor.Document
{
    public enum BracketMatchingStyle
    {
        After
    }

    public enum IndentStyle
    {
        Block
    }
}
