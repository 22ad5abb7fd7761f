using GalsaNia.Core.Messages;
using GalsaNia.Core.WebServices;
using GalsaNia.Quatatia.Modules.Guild.Backend;
using UnityEngine;

namespace GalsaNia.Quatatia.Park.Simulation
{
    /// <summary>
    /// The part of the park simulation the server runs. Every few seconds of game time a tick
    /// asks the server for the news and publishes a ParkBackendSimulationMessage with them.
    /// </summary>
    public class ParkBackendSimulation
    {
        private const float TickIntervalSeconds = 5f;

        private readonly IMessageBus _bus;
        private readonly SimulationService _service;
        private int _framesSinceTick;

        public ParkBackendSimulation(IMessageBus messageBus, SimulationService service)
        {
            _bus = messageBus;
            _service = service;
            _service.getGuildNews.OnComplete += GetGuildNewsOnComplete;
            _service.getGuildNews.OnError += GetGuildNewsOnError;
        }

        /// <summary>
        /// The guild news of the last tick; null when the user is in no guild.
        /// </summary>
        public GetGuildNewsResponse GetGuildNewsResponse { get; private set; }

        /// <summary>
        /// Runs once a frame and ticks when the interval has passed.
        /// </summary>
        public void Update()
        {
            _framesSinceTick++;
            if (_framesSinceTick * Time.deltaTime >= TickIntervalSeconds)
            {
                Tick();
            }
        }

        /// <summary>
        /// Ticks now; the interval starts again.
        /// </summary>
        public void Tick()
        {
            _framesSinceTick = 0;
            _service.GetGuildNews();
        }

        private void GetGuildNewsOnComplete(GetGuildNewsResponse news)
        {
            GetGuildNewsResponse = news;
            _bus.Publish(new ParkBackendSimulationMessage(this, this));
        }

        /// <summary>
        /// A failed tick publishes nothing: no news is not the same as news saying there is no
        /// guild.
        /// </summary>
        private void GetGuildNewsOnError(WebError error)
        {
            Debug.LogErrorFormat("[Simulation] {0}:{1}\nData: {2}", error.code, error.message, error.data);
        }
    }
}
