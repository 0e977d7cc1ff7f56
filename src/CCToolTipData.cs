/// <summary>
/// Holds one tooltip's trigger text, body text, type and format, all set by the constructor. The
/// nested enums list the two types and the one format, TitleAndText.
/// </summary>
public class CCToolTipData
{
    public string triggerText;
    public string toolTipText;
    public ToolTipType toolTipType;
    public ToolTipFormat toolTipFormat;

    public CCToolTipData(string _triggerText, string _toolTipText, ToolTipType _toolTipType, ToolTipFormat _toolTipFormat)
    {
        triggerText = _triggerText;
        toolTipText = _toolTipText;
        toolTipType = _toolTipType;
        toolTipFormat = _toolTipFormat;
    }

    public enum ToolTipType
    {
        Link,
        SetText
    }
    public enum ToolTipFormat
    {
        TitleAndText,
    }
}
