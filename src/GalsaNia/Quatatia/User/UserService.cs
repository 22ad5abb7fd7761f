using GalsaNia.Core.WebServices;

namespace GalsaNia.Quatatia.User
{
    /// <summary>
    /// Queues calls to the remote "user" service, which serves the signed-in user's own data.
    /// </summary>
    public class UserService : BaseService
    {
        public readonly UpJsonCall<VOUser> getUser;
        public readonly UpJsonCall<VOUser> changeUsername;

        public UserService(IRemoteServices remoting) : base(remoting, "user")
        {
            getUser = new UpJsonCall<VOUser>(this, "getUser");
            changeUsername = new UpJsonCall<VOUser>(this, "changeUsername");
        }

        public void GetUser()
        {
            WebMessage message = RemoteServices.CreateMessage();
            getUser.PrepareMessage(message);
            RemoteServices.QueueMessage(getUser, message);
        }

        /// <summary>
        /// The reply is the user's data with the new name, or an error whose code says why the
        /// name was refused.
        /// </summary>
        public void ChangeUsername(string username)
        {
            WebMessage message = RemoteServices.CreateMessage();
            changeUsername.PrepareMessage(message, username);
            RemoteServices.QueueMessage(changeUsername, message);
        }
    }
}
