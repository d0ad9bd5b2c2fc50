using GiftList.DTO;
using Npgsql;

namespace GiftList.Service
{
    public class LoginService
    {
        /// <summary>
        /// Opens a connection to the giftlist database as the given login; every service call
        /// connects with the credentials the user logged in with.
        /// </summary>
        internal static NpgsqlConnection openConnection(LoginDTO login)
        {
            NpgsqlConnectionStringBuilder builder = new NpgsqlConnectionStringBuilder();
            builder.Host = "localhost";
            builder.Database = "giftlist";
            builder.Username = login.username;
            builder.Password = login.password;

            NpgsqlConnection connection = new NpgsqlConnection(builder.ConnectionString);
            connection.Open();
            return connection;
        }

        /// <summary>
        /// True when the database accepts a connection with the login's username and password.
        /// </summary>
        public bool testCredentials(LoginDTO login)
        {
            try
            {
                openConnection(login).Dispose();
                return true;
            }
            catch (NpgsqlException)
            {
                return false;
            }
        }
    }
}
