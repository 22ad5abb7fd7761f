/*
 * Exposes, through Current, which park is shown now and whose it is.
 */
namespace GalsaNia.Quatatia.Park
{
    public interface IInstanceManager
    {
        ParkInstance Current { get; }
    }
}
