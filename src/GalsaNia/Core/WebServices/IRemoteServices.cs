namespace GalsaNia.Core.WebServices
{
    public interface IRemoteServices
    {
        WebMessage CreateMessage();

        /// <summary>
        /// The message is sent with the next batch; its reply goes to call.
        /// </summary>
        void QueueMessage(IWebCall call, WebMessage message);
    }
}
