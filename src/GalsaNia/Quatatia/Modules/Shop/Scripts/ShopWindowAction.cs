namespace GalsaNia.Quatatia.Modules.Shop.Scripts
{
    /// <summary>
    /// Opens the shop at the product with the id SearchId.
    /// </summary>
    public class ShopWindowAction
    {
        public string SearchId { get; set; }
    }
}
