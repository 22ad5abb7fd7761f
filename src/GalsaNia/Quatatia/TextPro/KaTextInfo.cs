namespace GalsaNia.Quatatia.TextPro
{
    /// <summary>
    /// How a KaTextGui lays out its text.
    /// </summary>
    public class KaTextInfo
    {
        public KaTextInfo(int pageCount)
        {
            this.pageCount = pageCount;
        }

        public int pageCount { get; private set; }
    }
}
