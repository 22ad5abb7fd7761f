namespace GalsaNia.Quatatia.Payment
{
    /// <summary>
    /// A price the server offers under a buy option.
    /// </summary>
    public interface IPrice : IBasePrice
    {
    }
}
