namespace GalsaNia.Quatatia.Modules.Log
{
    /// <summary>
    /// Data that a log entry refers to.
    /// </summary>
    public interface IEntryData
    {
    }
}
