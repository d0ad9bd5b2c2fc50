/*
 * Holds the database username and password that each service call connects with.
 */
namespace GiftList.DTO
{
    public class LoginDTO
    {
        public string username;
        public string password;
        public int userKey;
    }
}
