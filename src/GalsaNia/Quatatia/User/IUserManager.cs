namespace GalsaNia.Quatatia.User
{
    public interface IUserManager
    {
        /// <summary>
        /// Null until the server has sent the user's data.
        /// </summary>
        VOUser User { get; }
    }
}
