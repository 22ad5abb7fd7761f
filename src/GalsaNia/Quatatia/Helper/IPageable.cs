namespace GalsaNia.Quatatia.Helper
{
    /// <summary>
    /// List content shown a page at a time, paged by its list config.
    /// </summary>
    internal interface IPageable
    {
        void NextPage();

        void PreviousPage();
    }
}
