/*
 * Tests run requests against the shared site through a fresh client, checking that the root points
 * to the home page and that the admin user-name check answers false for admin and true for an
 * unused name.
 */
using Xunit;

namespace Conference.Tests
{
    [Collection("site")]
    public class StartTests
    {
        private readonly Site site;

        public StartTests(Site site) => this.site = site;

        [Fact]
        public void RootShowsTheHomePage()
        {
            var client = site.Client();
            Assert.Equal("/Home/Index", client.Get("/").Location());
            Assert.Contains("<h2>Conference</h2>", client.Get("/Home/Index").Text());
        }

        [Fact]
        public void AdminNameCheckReadsTheDatabaseThroughTheKernel()
        {
            var client = site.Client();
            Assert.Equal("false", client.Get("Admin/CheckUserName?UserName=admin").Text());
            // Site.Unique is expected to yield a name no account holds, so the availability check
            // answers true.
            Assert.Equal("true", client.Get("Admin/CheckUserName?UserName=" + Site.Unique("nobody")).Text());
        }
    }
}
