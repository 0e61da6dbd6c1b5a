/*
 * Drives the admin area over HTTP against the running site: login and logout, the dashboard's
 * links, and adding, editing and deleting hotels, customers and packages. Each test logs in on its
 * own client through Admin(). Results are checked in redirect paths and straight in the database
 * through Site.Scalar. Names come from Site.Unique, so repeated runs on one database do not
 * collide. Deleting a hotel, customer or package is expected to delete its bookings as well.
 */
using System.IO;
using System.Net.Http;
using Xunit;

namespace Conference.Tests
{
    [Collection("site")]
    public class AdminTests
    {
        private readonly Site site;

        public AdminTests(Site site) => this.site = site;

        /// <summary>
        /// Logs in with the admin/admin account; the client's cookie container keeps the session,
        /// so the returned client stays signed in. The login response is not checked here, because
        /// LogInAndOut covers it.
        /// </summary>
        private HttpClient Admin()
        {
            var client = site.Client();
            client.Post("Admin/LoginValidate", ("Username", "admin"), ("Password", "admin"));
            return client;
        }

        /// <summary>
        /// The table and condition are pasted into the SQL text and the values bind as $0, $1 and
        /// so on; SQLite returns count(*) as a long, hence the cast.
        /// </summary>
        private static long Count(string table, string where, params object[] values) =>
            (long)Site.Scalar($"SELECT count(*) FROM {table} WHERE {where}", values);

        [Fact]
        public void LogInAndOut()
        {
            var client = site.Client();
            // A wrong password redirects to the login page, while an unknown username renders that
            // page directly instead of redirecting.
            Assert.Equal("/Admin", client.Post("Admin/LoginValidate", ("Username", "admin"), ("Password", "wrong")).Location());
            Assert.Contains("Admin log in", client.Post("Admin/LoginValidate", ("Username", Site.Unique("ghost")), ("Password", "x")).Text());
            // Before login the dashboard redirects to /Admin, and after LogOut it does so again,
            // which shows that the session is cleared.
            Assert.Equal("/Admin", client.Get("Admin/loggedin").Location());
            Assert.Equal("/Admin/loggedin", client.Post("Admin/LoginValidate", ("Username", "admin"), ("Password", "admin")).Location());
            Assert.Contains("Admin log in", client.Get("Admin/LogOut").Text());
            Assert.Equal("/Admin", client.Get("Admin/loggedin").Location());
        }

        [Fact]
        public void DashboardLinksEveryPage()
        {
            string page = Admin().Get("Admin/loggedin").Text();
            // Every admin page must be linked from the dashboard; each href is compared exactly,
            // case included.
            foreach (var action in new[] { "forms", "edithotelform", "formcustomer", "editcustomerform", "AddPackage", "editPackageform", "AddCategory", "AddLocation", "AddTypeOfRoom", "LogOut" })
                Assert.Contains($"href=\"/Admin/{action}\"", page);
        }

        [Fact]
        public void AddHotelSavesItsImagesAndSkipsOtherFiles()
        {
            var client = Admin();
            string name = Site.Unique("hotel");
            var form = new MultipartFormDataContent();
            foreach (var (field, value) in new[] { ("HotelName", name), ("Location", "Rome"), ("Type", "Suite"), ("Wifi", "yes"), ("AirportShuttle", "no"), ("CityTour", "no"),
                ("isAvailable", "yes"), ("Capacity", "10"), ("Budget", "100"), ("Description", "d"), ("StartingAvailableDate", "2027-01-01"), ("EndingAvailableDate", "2027-12-31") })
                form.Add(new StringContent(value), field);
            // Three one-byte files. The .txt is expected to be skipped but still takes index 1, so
            // for hotel 7 the files are 7.png and 7_2.jpg.
            foreach (var file in new[] { "a.png", "b.txt", "c.jpg" })
                form.Add(new ByteArrayContent(new byte[] { 1 }), "Images", file);
            Assert.Equal("/Admin/loggedin", client.PostAsync("Admin/Add", form).Result.Location());
            // The response carries no Id, so the new hotel is looked up by its unique name.
            long id = (long)Site.Scalar("SELECT Id FROM Hotels WHERE HotelName = $0", name);
            Assert.Contains(name, client.Get("Admin/edithotelform").Text());
            string folder = Path.Combine(Site.Root, "src", "Filesone");
            Assert.True(File.Exists(Path.Combine(folder, $"{id}.png")));
            Assert.False(File.Exists(Path.Combine(folder, $"{id}_1.txt")));
            Assert.True(File.Exists(Path.Combine(folder, $"{id}_2.jpg")));
        }

        [Fact]
        public void ManageHotels()
        {
            var client = Admin();
            // The hotel and a booking for it are written straight to the database, so the test can
            // check that deleting the hotel also removes the booking.
            long id = Site.AddHotel(Site.Unique("hotel"), "Rome", "Suite", 10, 100);
            long booking = Site.AddBooking(1, id, null);
            Assert.Contains($"value=\"{id}\"", client.Get($"Admin/edithoteldetails/{id}").Text());
            string name = Site.Unique("renamed");
            // The edit posts every field the form holds, and success redirects to the hotel list.
            Assert.Equal("/Admin/edithotelform", client.Post("Admin/edithotel", ("Id", id.ToString()), ("HotelName", name), ("Location", "Rome"),
                ("StartingAvailableDate", "2027-01-01"), ("EndingAvailableDate", "2027-12-31"), ("Capacity", "10"), ("Budget", "100")).Location());
            Assert.Equal(1, Count("Hotels", "Id = $0 AND HotelName = $1", id, name));
            Assert.Equal("/Admin/edithotelform", client.Get($"Admin/Del/{id}").Location());
            Assert.Equal(0, Count("Hotels", "Id = $0", id) + Count("Bookings", "Id = $0", booking));
        }

        [Fact]
        public void ManageCustomers()
        {
            var client = Admin();
            string name = Site.Unique("cust");
            Assert.Equal("/Admin/loggedin", client.Post("Admin/SaveInDB", ("Name", name), ("Email", "e@x"), ("Password", "pw")).Location());
            long id = (long)Site.Scalar("SELECT Id FROM Customers WHERE Name = $0", name);
            // A booking for this customer, used to check that deleting the customer also deletes
            // its bookings.
            long booking = Site.AddBooking(id, 1, null);
            Assert.Contains(name, client.Get("Admin/editcustomerform").Text());
            Assert.Contains($"value=\"{id}\"", client.Get($"Admin/editcustomerdetails/{id}").Text());
            // The edit's response is not checked; the new email in the database is.
            client.Post("Admin/editcust", ("Id", id.ToString()), ("Name", name), ("Email", "new@x"), ("Password", "pw"));
            Assert.Equal(1, Count("Customers", "Id = $0 AND Email = 'new@x'", id));
            Assert.Equal("/Admin/editcustomerform", client.Get($"Admin/deletecustomer/{id}").Location());
            Assert.Equal(0, Count("Customers", "Id = $0", id) + Count("Bookings", "Id = $0", booking));
        }

        [Fact]
        public void ManagePackages()
        {
            var client = Admin();
            string name = Site.Unique("pack");
            Assert.Equal("/Admin/loggedin", client.Post("Admin/addPack", ("PackageName", name), ("HotelName", "h"), ("Description", "d"), ("Price", "5")).Location());
            long id = (long)Site.Scalar("SELECT Id FROM Deals WHERE PackageName = $0", name);
            // A booking that uses the package, so that its removal on package delete can be
            // checked.
            long booking = Site.AddBooking(1, 1, id);
            Assert.Contains(name, client.Get("Admin/editPackageform").Text());
            Assert.Contains($"value=\"{id}\"", client.Get($"Admin/editPackagedetails/{id}").Text());
            client.Post("Admin/editPackage", ("Id", id.ToString()), ("PackageName", name), ("HotelName", "h"), ("Description", "d"), ("Price", "7"));
            // A price that changes from 5 to 7 shows the edit was stored.
            Assert.Equal(1, Count("Deals", "Id = $0 AND Price = 7", id));
            Assert.Equal("/Admin/editPackageform", client.Get($"Admin/DelPackage/{id}").Location());
            Assert.Equal(0, Count("Deals", "Id = $0", id) + Count("Bookings", "Id = $0", booking));
        }

        [Fact]
        public void CategoriesLocationsAndRoomTypesAreStored()
        {
            var client = Admin();
            string value = Site.Unique("v");
            client.Post("Admin/AddCat", ("CategoryName", value));
            client.Post("Admin/AddLoc", ("Name", value));
            // AddType and AddT both add a room type, so the same value is expected twice in
            // TypesOfRooms.
            client.Post("Admin/AddType", ("RoomType", value));
            client.Post("Admin/AddT", ("RoomType", value));
            Assert.Equal(1, Count("Categories", "CategoryName = $0", value));
            Assert.Equal(1, Count("Locations", "Name = $0", value));
            Assert.Equal(2, Count("TypesOfRooms", "RoomType = $0", value));
        }

        [Fact]
        public void AdminPagesNeedLogIn()
        {
            var client = site.Client();
            // Without an admin session each page, including a delete, redirects to /Admin instead
            // of acting.
            foreach (var page in new[] { "forms", "edithotelform", "editcustomerform", "editPackageform", "AddCategory", "Del/1" })
                Assert.Equal("/Admin", client.Get("Admin/" + page).Location());
        }
    }
}
