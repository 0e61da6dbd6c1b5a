/*
 * Checks the public Home pages over HTTP: the information pages render, sign-up stores a customer
 * and logs them in, the name check works, customer login works, feedback is stored, and the
 * room-type list shows each type once. Sign-up gives only a customer session, so the admin
 * dashboard still redirects to /Admin.
 */
using System.Net;
using Xunit;

namespace Conference.Tests
{
    [Collection("site")]
    public class HomeTests
    {
        private readonly Site site;

        public HomeTests(Site site) => this.site = site;

        [Fact]
        public void InformationPagesRender()
        {
            var client = site.Client();
            // Each page, the numbered variants and fancy included, must contain an h2 heading;
            // this only shows that the page renders.
            foreach (var page in new[] { "Index", "Index1", "AboutUs", "AboutUs1", "OurWork", "OurWork1", "ContactUs", "ContactUs1", "fancy" })
                Assert.Contains("<h2>", client.Get("Home/" + page).Text());
        }

        [Fact]
        public void SignUpStoresTheCustomerSignedInAndNotAsAdmin()
        {
            var client = site.Client();
            string name = Site.Unique("sign");
            // Sign-up redirects to the booking page and stores the password exactly as it was
            // sent.
            Assert.Equal("/Customer/Booking", client.Post("Home/SaveInDB", ("Name", name), ("Email", "e@x"), ("Password", "pw")).Location());
            Assert.Equal(1L, Site.Scalar("SELECT count(*) FROM Customers WHERE Name = $0 AND Password = 'pw'", name));
            Assert.Equal(HttpStatusCode.OK, client.Get("Customer/Booking").StatusCode);
            Assert.Equal("/Admin", client.Get("Admin/loggedin").Location());
        }

        [Fact]
        public void NameCheckFindsStoredCustomers()
        {
            var client = site.Client();
            string name = Site.Unique("taken");
            client.Post("Home/SaveInDB", ("Name", name), ("Email", "e@x"), ("Password", "pw"));
            // A taken name returns the message as a JSON string, quotes included, and a free name
            // returns JSON true.
            Assert.Equal("\"UserName Alreaddy Exists\"", client.Get("Home/CheckUser?Name=" + name).Text());
            Assert.Equal("true", client.Get("Home/CheckUser?Name=" + Site.Unique("free")).Text());
        }

        [Fact]
        public void LogInNeedsTheRightPassword()
        {
            string name = Site.Unique("login");
            // The customer is created on a separate client, so this client starts logged out; the
            // login form's field is a lowercase name.
            site.Client().Post("Home/SaveInDB", ("Name", name), ("Email", "e@x"), ("Password", "pw"));
            var client = site.Client();
            // A wrong password and an unknown name both redirect back to /Home/Login.
            Assert.Equal("/Home/Login", client.Post("Home/LoginValidate", ("name", name), ("Password", "wrong")).Location());
            Assert.Equal("/Home/Login", client.Post("Home/LoginValidate", ("name", Site.Unique("nobody")), ("Password", "pw")).Location());
            Assert.Equal("/Customer/Booking", client.Post("Home/LoginValidate", ("name", name), ("Password", "pw")).Location());
            Assert.Equal(HttpStatusCode.OK, client.Get("Customer/Booking").StatusCode);
        }

        [Fact]
        public void FeedbackIsStored()
        {
            string message = Site.Unique("hello");
            Assert.Equal("/", site.Client().Post("Home/Feedback", ("Name", "n"), ("Email", "e@x"), ("Message", message)).Location());
            Assert.Equal(1L, Site.Scalar("SELECT count(*) FROM Feedbacks WHERE Message = $0", message));
        }

        [Fact]
        public void RoomTypesAreListedOnce()
        {
            string type = Site.Unique("type");
            // Two hotels share one room type. IndexOf equal to LastIndexOf means the type appears
            // only once in the page, and the Contains check rules out both values being -1.
            Site.AddHotel("a", "x", type, 1, 1);
            Site.AddHotel("b", "y", type, 1, 1);
            string page = site.Client().Get("Home/abc").Text();
            Assert.Equal(page.IndexOf(type), page.LastIndexOf(type));
            Assert.Contains($"<li>{type}</li>", page);
        }
    }
}
