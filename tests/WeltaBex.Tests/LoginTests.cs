using WeltaBex.Models.Services.LoginService.Impl;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WeltaBex.Tests
{
    public class LoginTests
    {
        [Fact]
        public void LoginAcceptsOnlyAStoredUserOfTheOrganizationWithItsPassword()
        {
            var service = new LoginService();
            Assert.True(service.Login("baecker", "brot"));
            Assert.False(service.Login("baecker", "falsch"));
            Assert.False(service.Login("fremd", "brot"));
        }
    }
}
