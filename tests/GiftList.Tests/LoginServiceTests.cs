/*
 * Checks testCredentials against a live server: a seeded login connects, while a wrong password or
 * empty credentials give false.
 */
using GiftList.DTO;
using GiftList.Service;
using Xunit;

namespace GiftList.Tests
{
    public class LoginServiceTests
    {
        [Fact]
        public void testCredentials_acceptsASeededLogin()
        {
            LoginDTO login = new LoginDTO() { username = "sa", password = "sapass1" };
            Assert.True(new LoginService().testCredentials(login));
        }

        [Theory]
        [InlineData("sa", "wrongpass")]
        [InlineData("", "")]
        public void testCredentials_refusesWhatTheServerRefuses(string username, string password)
        {
            LoginDTO login = new LoginDTO() { username = username, password = password };
            // testCredentials returns false only when opening the connection throws an
            // NpgsqlException.
            Assert.False(new LoginService().testCredentials(login));
        }
    }
}
