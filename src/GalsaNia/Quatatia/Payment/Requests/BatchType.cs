namespace GalsaNia.Quatatia.Payment.Requests
{
    public enum BatchType
    {
        /// <summary>
        /// Sent to the server at once.
        /// </summary>
        Instant
    }
}
