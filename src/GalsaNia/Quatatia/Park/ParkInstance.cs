namespace GalsaNia.Quatatia.Park
{
    /// <summary>
    /// The park being shown.
    /// </summary>
    public class ParkInstance
    {
        public ParkInstance(InstanceType type, VOPark park)
        {
            Type = type;
            Park = park;
        }

        public InstanceType Type { get; private set; }

        /// <summary>
        /// The visited park's data; null for the user's own park.
        /// </summary>
        public VOPark Park { get; private set; }
    }
}
