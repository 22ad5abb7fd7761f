/*
 * Base of every bus message; Sender records who published it.
 */
namespace GalsaNia.Core.Messages
{
    public class MessageBase
    {
        public MessageBase(object sender)
        {
            Sender = sender;
        }

        public object Sender { get; private set; }
    }
}
