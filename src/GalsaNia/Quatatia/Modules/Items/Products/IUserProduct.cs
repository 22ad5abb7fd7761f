namespace GalsaNia.Quatatia.Modules.Items.Products
{
    /// <summary>
    /// A stack of one product in the user's warehouse.
    /// </summary>
    public interface IUserProduct
    {
        /// <summary>
        /// The warehouse entry's id.
        /// </summary>
        string Id { get; }

        int Count { get; set; }

        /// <summary>
        /// How often the user has bought the product.
        /// </summary>
        int BuyCount { get; set; }

        VOProductTemplate ProductTemplate { get; }
    }
}
