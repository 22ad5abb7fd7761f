namespace GalsaNia.Core.Service
{
    public interface IServiceLocator
    {
        T GetService<T>();

        /// <summary>
        /// Builds a T whose constructor parameters are filled from the registered services.
        /// </summary>
        T BuildInstance<T>();
    }
}
