// Part of the stand-in for the NGUI UI library, written for this project.

/// <summary>A text widget. The text is kept exactly as given.</summary>
public class UILabel : UIWidget
{
    private string mText = "";

    public string text
    {
        get { return mText; }
        set { mText = value; }
    }
}
