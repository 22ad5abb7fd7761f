namespace GalsaNia.Quatatia.Park.Buildings
{
    /// <summary>
    /// Gives a building's modules its data.
    /// </summary>
    public class BuildingDataProvider
    {
        public BuildingDataProvider(VOBuilding data)
        {
            Data = data;
        }

        public VOBuilding Data { get; private set; }
    }
}
