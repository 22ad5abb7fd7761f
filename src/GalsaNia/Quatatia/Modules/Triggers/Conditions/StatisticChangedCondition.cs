/*
 * Base for task conditions whose progress is one user statistic, which a subclass names through
 * StatisticField. Progress is read from the user at start and read again each time a
 * StatisticChangedMessage names that field.
 */
using System;
using GalsaNia.Core.Service;
using GalsaNia.Quatatia.Modules.Statistics.Messages;
using GalsaNia.Quatatia.User;

namespace GalsaNia.Quatatia.Modules.Triggers.Conditions
{
    /// <summary>
    /// Progress is the value of the user's statistic named by StatisticField.
    /// </summary>
    [Serializable]
    public abstract class StatisticChangedCondition : VOTaskCondition
    {
        protected abstract string StatisticField { get; }

        protected override int CalcProgress()
        {
            return ServiceLocator.Instance.GetService<IUserManager>().User.GetStatistic(StatisticField);
        }

        protected override void Init()
        {
            Subscribe(_bus.Subscribe<StatisticChangedMessage>(OnStatisticChanged));
        }

        private void OnStatisticChanged(StatisticChangedMessage msg)
        {
            // Messages about other statistics are ignored, so progress is read again only for this
            // condition's own field.
            if (msg.Field == StatisticField)
            {
                RefreshProgress();
            }
        }
    }
}
