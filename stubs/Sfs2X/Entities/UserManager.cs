// Stand-in (small working replacement) for the SmartFox client API: the users this client knows.
using System.Collections.Generic;

namespace Sfs2X.Entities
{
    public class UserManager
    {
        private readonly Dictionary<int, User> users = new Dictionary<int, User>();

        public User GetUserById(int userId)
        {
            User user;
            users.TryGetValue(userId, out user);
            return user;
        }

        internal void AddUser(User user)
        {
            users[user.Id] = user;
        }

        internal void Clear()
        {
            users.Clear();
        }
    }
}
