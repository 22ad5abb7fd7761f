namespace GalsaNia.Quatatia.Modules.ToolTips
{
    /// <summary>
    /// An object that gives the text of the tooltip shown over it. A null title shows the text
    /// alone.
    /// </summary>
    public interface ITextToolTipProvider
    {
        string ToolTipTitle { get; }

        string ToolTipText { get; }
    }
}
