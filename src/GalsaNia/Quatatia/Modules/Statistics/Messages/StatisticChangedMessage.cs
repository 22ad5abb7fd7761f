using GalsaNia.Core.Messages;

namespace GalsaNia.Quatatia.Modules.Statistics.Messages
{
    /// <summary>
    /// A statistic of the user has a new value.
    /// </summary>
    public class StatisticChangedMessage : MessageBase
    {
        public StatisticChangedMessage(object sender, string field) : base(sender)
        {
            Field = field;
        }

        public string Field { get; private set; }
    }
}
