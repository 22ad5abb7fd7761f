using System.Collections.Generic;
using GalsaNia.Core.Application;
using GalsaNia.Core.Messages;
using GalsaNia.Core.WebServices;
using GalsaNia.Quatatia.Modules.Statistics.Messages;
using GalsaNia.Quatatia.Park.Simulation;
using UnityEngine;

namespace GalsaNia.Quatatia.User
{
    /// <summary>
    /// Holds the user's own data. It is fetched on initialization and again on every park
    /// simulation tick, so that statistics counted by the server reach the tasks.
    /// </summary>
    public class UserManager : InitializableService, IUserManager
    {
        private readonly UserService _service;

        public UserManager(IMessageBus messageBus, UserService service) : base(messageBus)
        {
            _service = service;
        }

        /// <summary>
        /// First, so that the user's data arrives before the replies to the other services'
        /// calls, which read the user's id.
        /// </summary>
        public override int PriorityNum { get { return -10; } }

        public VOUser User { get; private set; }

        protected override void InitializeSelf()
        {
            _service.getUser.OnComplete += GetUserOnComplete;
            _service.getUser.OnError += OnServiceError;
            _service.changeUsername.OnComplete += ChangeUsernameOnComplete;
            AddSubscribtionForCleanup(_bus.Subscribe<ParkBackendSimulationMessage>(OnSimTick));

            _service.GetUser();
        }

        protected override void DeInitializeSelf()
        {
            _service.getUser.OnComplete -= GetUserOnComplete;
            _service.getUser.OnError -= OnServiceError;
            _service.changeUsername.OnComplete -= ChangeUsernameOnComplete;
        }

        private void OnSimTick(ParkBackendSimulationMessage message)
        {
            _service.GetUser();
        }

        private void GetUserOnComplete(VOUser user)
        {
            VOUser previous = User;
            if (previous == null)
            {
                User = user;
                IsInitializedSelf = true;
                return;
            }

            // The balances stay the local ones: payments take their price at once, and a reply
            // sent before the server executed them would give it back.
            user.Balances = previous.Balances;
            User = user;

            var fields = new HashSet<string>(previous.Statistics == null ? new string[0] : previous.Statistics.Keys);
            if (user.Statistics != null)
            {
                fields.UnionWith(user.Statistics.Keys);
            }

            foreach (string field in fields)
            {
                if (previous.GetStatistic(field) != user.GetStatistic(field))
                {
                    _bus.Publish(new StatisticChangedMessage(this, field));
                }
            }
        }

        private void ChangeUsernameOnComplete(VOUser user)
        {
            User.Username = user.Username;
            User.UsernameValidated = user.UsernameValidated;
        }

        private void OnServiceError(WebError error)
        {
            Debug.LogErrorFormat("[User] {0}:{1}\nData: {2}", error.code, error.message, error.data);
        }
    }
}
