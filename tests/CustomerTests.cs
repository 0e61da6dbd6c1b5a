/*
 * Drives the customer side over HTTP: booking search, hotel and package previews, bookings with
 * optional agenda files, the profile, cancelling bookings, and abstracts that are typed or
 * uploaded. The constructor signs up a new customer through Home/SaveInDB, which leaves the client
 * logged in, and reads that customer's Id back from the database. xUnit builds a new instance for
 * each test, so every test has its own customer. Hotels and packages are written straight to the
 * database through Site. Results are checked in page text, redirect paths and database rows.
 */
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using Xunit;

namespace Conference.Tests
{
    [Collection("site")]
    public class CustomerTests
    {
        private readonly Site site;
        private readonly HttpClient client;
        private readonly long id;

        public CustomerTests(Site site)
        {
            this.site = site;
            client = site.Client();
            string name = Site.Unique("cust");
            client.Post("Home/SaveInDB", ("Name", name), ("Email", "e@x"), ("Password", "pw"));
            id = (long)Site.Scalar("SELECT Id FROM Customers WHERE Name = $0", name);
        }

        /// <summary>
        /// Builds a search form's query string; the dates are yyyy-MM-dd strings and are sent
        /// without encoding.
        /// </summary>
        private static string Search(int capacity, int budget, string from, string until) =>
            $"Capacity={capacity}&Budget={budget}&StartingAvailableDate={from}&EndingAvailableDate={until}";

        /// <summary>
        /// Posts the fields as multipart form data, like the booking forms that can carry a file,
        /// rather than as the URL-encoded data that Http.Post sends.
        /// </summary>
        private HttpResponseMessage Book(string action, params (string, string)[] fields)
        {
            var form = new MultipartFormDataContent();
            foreach (var (field, value) in fields)
                form.Add(new StringContent(value), field);
            return client.PostAsync("Customer/" + action, form).Result;
        }

        [Fact]
        public void BookingPageOffersTheHotelsLocations()
        {
            string location = Site.Unique("loc");
            Site.AddHotel("h", location, "t", 1, 1);
            // The hotel's location must appear as an option element in the booking page's
            // drop-down.
            Assert.Contains($"<option>{location}</option>", client.Get("Customer/Booking").Text());
        }

        [Fact]
        public void SearchKeepsHotelsThatFitOnly()
        {
            string name = Site.Unique("hotel");
            long hotel = Site.AddHotel(name, "Rome", "Suite", 10, 100, "2027-01-01", "2027-12-31");
            // Capacity 10 equals the hotel's, a budget of 101 is above its 100, and the dates fall
            // within 2027, so the hotel is found. Location and Type match, and the empty Wifi is
            // not expected to filter it out.
            string found = client.Get("Customer/SearchForBooking?" + Search(10, 101, "2027-02-01", "2027-02-05") + "&Location=Rome&Type=Suite&Wifi=").Text();
            Assert.Contains(name, found);
            // The result links to bookhotel with the searched dates, and the page HTML-encodes
            // each & as &amp;.
            Assert.Contains($"/Customer/bookhotel?id={hotel}&amp;sdate=2027-02-01&amp;edate=2027-02-05", found);
            // Each query breaks one rule: 11 guests against a capacity of 10, a budget of 100 that
            // is not above the hotel's 100, a start before 2027-01-01, an end after 2027-12-31, or
            // another location.
            foreach (var query in new[] { Search(11, 101, "2027-02-01", "2027-02-05"), Search(10, 100, "2027-02-01", "2027-02-05"),
                Search(10, 101, "2026-12-31", "2027-02-05"), Search(10, 101, "2027-02-01", "2028-01-01"), Search(10, 101, "2027-02-01", "2027-02-05") + "&Location=Paris" })
                Assert.DoesNotContain(name, client.Get("Customer/SearchForBooking?" + query).Text());
            string package = Site.Unique("pack");
            // The package is tied to the hotel only by HotelName, and the abvc search must list
            // both of them.
            Site.Scalar("INSERT INTO Deals (PackageName, HotelName, Price) VALUES ($0, $1, 5)", package, name);
            string both = client.Get("Customer/abvc?" + Search(10, 101, "2027-02-01", "2027-02-05")).Text();
            Assert.Contains(name, both);
            Assert.Contains(package, both);
        }

        [Fact]
        public void PreviewsLinkToBooking()
        {
            string name = Site.Unique("hotel");
            long hotel = Site.AddHotel(name, "Rome", "Suite", 10, 100);
            string page = client.Get($"Customer/Preview?id={hotel}&sdate=2027-02-01&edate=2027-02-05").Text();
            Assert.Contains(name, page);
            // Unlike the search result, this link is expected with a bare & before sdate.
            Assert.Contains($"/Customer/bookhotel?id={hotel}&sdate=2027-02-01", page);
            // RETURNING Id makes the insert hand back the new package's Id through Scalar.
            long package = (long)Site.Scalar("INSERT INTO Deals (PackageName, HotelName, Price) VALUES ('p', $0, 5) RETURNING Id", name);
            // The package preview links to bookPackage by hotel name and package Id, carrying the
            // dates.
            Assert.Contains($"/Customer/bookPackage?hname={name}&pid={package}&sdate=2027-02-01",
                client.Get($"Customer/PreviewPackage?id={package}&sdate=2027-02-01&edate=2027-02-05").Text());
        }

        [Fact]
        public void BookAHotel()
        {
            string name = Site.Unique("hotel");
            long hotel = Site.AddHotel(name, "Rome", "Suite", 10, 100);
            Assert.Contains(name, client.Get($"Customer/bookhotel?id={hotel}&sdate=2027-02-01&edate=2027-02-05").Text());
            // Without a file, SaveBooking stores a booking with a null PackageId and shows this
            // confirmation, matched word for word.
            string page = Book("SaveBooking", ("cid", id.ToString()), ("rid", hotel.ToString()), ("start", "2027-02-01"), ("end", "2027-02-05")).Text();
            Assert.Contains("Conference is booked.Thankyou for booking.", page);
            Assert.Equal(1L, Site.Scalar("SELECT count(*) FROM Bookings WHERE CustomerId = $0 AND RoomId = $1 AND PackageId IS NULL", id, hotel));
            string file = Site.Unique("agenda") + ".txt";
            // The same file name is sent twice with different contents. Both files must remain in
            // Filesone under names ending in that name, so the second upload must not overwrite
            // the first. The check reads every matching file and compares their sorted contents.
            foreach (var content in new[] { "first", "second" })
            {
                var form = new MultipartFormDataContent { { new StringContent(id.ToString()), "cid" }, { new StringContent(hotel.ToString()), "rid" },
                    { new StringContent("2027-02-01"), "start" }, { new StringContent("2027-02-05"), "end" }, { new StringContent(content), "File", file } };
                Assert.Contains("Conference is booked.", client.PostAsync("Customer/SaveBooking", form).Result.Text());
            }
            Assert.Equal(new[] { "first", "second" }, Directory.GetFiles(Path.Combine(Site.Root, "src", "Filesone"), "*" + file).Select(File.ReadAllText).OrderBy(t => t));
            // Hotel Id 0 matches no hotel, so no confirmation is expected.
            Assert.DoesNotContain("Conference is booked", Book("SaveBooking", ("cid", id.ToString()), ("rid", "0"), ("start", "2027-02-01"), ("end", "2027-02-05")).Text());
        }

        [Fact]
        public void BookAPackageAtTheHotelOfItsName()
        {
            string name = Site.Unique("hotel");
            long hotel = Site.AddHotel(name, "Rome", "Suite", 10, 100);
            long package = (long)Site.Scalar("INSERT INTO Deals (PackageName, HotelName, Price) VALUES ('p', $0, 5) RETURNING Id", name);
            string form = client.Get($"Customer/bookPackage?hname={name}&pid={package}&sdate=2027-02-01&edate=2027-02-05").Text();
            // The package form looks up the hotel by the package's HotelName and puts that hotel's
            // Id in the rid field.
            Assert.Contains($"name=\"rid\" value=\"{hotel}\"", form);
            Assert.Contains("Conference is booked.", Book("SavePackageBooking", ("cid", id.ToString()), ("pid", package.ToString()),
                ("rid", hotel.ToString()), ("start", "2027-02-01"), ("end", "2027-02-05")).Text());
            // The stored booking carries the customer, hotel and package Ids.
            Assert.Equal(1L, Site.Scalar("SELECT count(*) FROM Bookings WHERE CustomerId = $0 AND RoomId = $1 AND PackageId = $2", id, hotel, package));
        }

        [Fact]
        public void ProfileShowsAndSavesTheCustomer()
        {
            // The profile form holds the logged-in customer's own Id; saving redirects back, and
            // the page then shows the new email.
            Assert.Contains($"name=\"Id\" value=\"{id}\"", client.Get("Customer/Profile").Text());
            Assert.Equal("/Customer/Profile", client.Post("Customer/EditCustomerProfile", ("Id", id.ToString()), ("Name", "n"), ("Email", "new@x"), ("Password", "pw")).Location());
            Assert.Contains("value=\"new@x\"", client.Get("Customer/Profile").Text());
        }

        [Fact]
        public void CancelBookings()
        {
            // Both DeleteBooking and Del cancel a booking; the profile links to DeleteBooking, and
            // each action must redirect to the profile and remove the row.
            foreach (var action in new[] { "DeleteBooking", "Del" })
            {
                long booking = Site.AddBooking(id, 1, null);
                Assert.Contains($"/Customer/DeleteBooking/{booking}", client.Get("Customer/Profile").Text());
                Assert.Equal("/Customer/Profile", client.Get($"Customer/{action}/{booking}").Location());
                Assert.Equal(0L, Site.Scalar("SELECT count(*) FROM Bookings WHERE Id = $0", booking));
            }
        }

        [Fact]
        public void AbstractsAreStoredTypedOrAsFiles()
        {
            string title = Site.Unique("title");
            // A typed abstract is posted URL-encoded and stored with its text in AbstractDesc.
            Assert.Equal("/Customer/Abstracts", client.Post("Customer/SaveAbstract", ("Title", title), ("Category", "c"), ("AbstractDesc", "text")).Location());
            long typed = (long)Site.Scalar("SELECT Id FROM Abstracts WHERE Title = $0 AND AbstractDesc = 'text'", title);
            // The same paper.pdf is uploaded twice under one title. Each time, AbstractDesc gets
            // the customer's Id, a run of hex digits and dashes, then _paper.pdf, and the file is
            // saved under src/Abstracts with .pdf added. For customer 42 that gives a name like
            // 42ab12-cd_paper.pdf saved as 42ab12-cd_paper.pdf.pdf. The distinct count rises to 2,
            // so the two uploads get different names.
            for (int sent = 1; sent <= 2; sent++)
            {
                var form = new MultipartFormDataContent { { new StringContent(title), "Title" }, { new ByteArrayContent(new byte[] { 1 }), "File", "paper.pdf" } };
                Assert.Equal("/Customer/Abstracts", client.PostAsync("Customer/SaveAbstract", form).Result.Location());
                string desc = (string)Site.Scalar("SELECT AbstractDesc FROM Abstracts WHERE Title = $0 AND AbstractDesc <> 'text' ORDER BY Id DESC", title);
                Assert.Matches($"^{id}[0-9a-f-]+_paper.pdf$", desc);
                Assert.True(File.Exists(Path.Combine(Site.Root, "src", "Abstracts", desc + ".pdf")));
                Assert.Equal((long)sent, Site.Scalar("SELECT count(DISTINCT AbstractDesc) FROM Abstracts WHERE Title = $0 AND AbstractDesc <> 'text'", title));
            }
            // The typed abstract is then deleted by Id, and the request redirects to the abstracts
            // page.
            Assert.Equal("/Customer/Abstracts", client.Get($"Customer/deleteAbstract/{typed}").Location());
            Assert.Equal(0L, Site.Scalar("SELECT count(*) FROM Abstracts WHERE Id = $0", typed));
        }

        [Fact]
        public void LogSearchedAndLogout()
        {
            Assert.Equal(HttpStatusCode.OK, client.Get("Customer/Log").StatusCode);
            Assert.Equal(HttpStatusCode.OK, client.Get("Customer/Searched").StatusCode);
            // Logout redirects home, and afterwards the booking page redirects there too, so the
            // session is gone.
            Assert.Equal("/", client.Get("Customer/Logout").Location());
            Assert.Equal("/", client.Get("Customer/Booking").Location());
        }

        [Fact]
        public void CustomerPagesNeedLogIn()
        {
            // A new client with no session is sent to / for every page, the delete included.
            var visitor = site.Client();
            foreach (var page in new[] { "Booking", "Profile", "Abstracts", "Del/1" })
                Assert.Equal("/", visitor.Get("Customer/" + page).Location());
        }
    }
}
