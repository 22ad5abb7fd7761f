namespace GalsaNia.Quatatia.Modules.Items.Products
{
    public interface IProductManager
    {
        /// <summary>
        /// Null for an id the server did not send.
        /// </summary>
        VOProductTemplate GetTemplate(string id);

        /// <summary>
        /// Empty until the server has sent the user's warehouse.
        /// </summary>
        Warehouse GetWarehouse();
    }
}
