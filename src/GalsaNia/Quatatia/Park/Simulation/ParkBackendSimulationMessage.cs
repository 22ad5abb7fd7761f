using GalsaNia.Core.Messages;

namespace GalsaNia.Quatatia.Park.Simulation
{
    /// <summary>
    /// A simulation tick is over; Simulation holds what the server answered.
    /// </summary>
    public class ParkBackendSimulationMessage : MessageBase
    {
        public ParkBackendSimulationMessage(object sender, ParkBackendSimulation simulation) : base(sender)
        {
            Simulation = simulation;
        }

        public ParkBackendSimulation Simulation { get; private set; }
    }
}
