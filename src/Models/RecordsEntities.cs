/*
 * Entity Framework context over the connection string named RecordsEntities, with one set per
 * table. The static constructor sets a null initializer, so EF neither creates nor checks the
 * schema; the tables must already exist in the database. OnModelCreating maps each hotel's
 * bookings through Booking.RoomId, so RoomId holds a hotel's Id.
 */
using System.Data.Entity;

namespace Conference.Models
{
    public class RecordsEntities : DbContext
    {
        static RecordsEntities()
        {
            Database.SetInitializer<RecordsEntities>(null);
        }

        public RecordsEntities()
            : base("name=RecordsEntities")
        {
        }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            modelBuilder.Entity<Hotel>().HasMany(h => h.Bookings).WithRequired().HasForeignKey(b => b.RoomId);
        }

        public DbSet<Hotel> Hotels { get; set; }
        public DbSet<Deal> Deals { get; set; }
        public DbSet<Category> Categories { get; set; }
        public DbSet<Location> Locations { get; set; }
        public DbSet<TypesOfRoom> TypesOfRooms { get; set; }
        public DbSet<Customer> Customers { get; set; }
        public DbSet<Booking> Bookings { get; set; }
        public DbSet<Abstract> Abstracts { get; set; }
        public DbSet<Admin> Admins { get; set; }
        public DbSet<Feedback> Feedbacks { get; set; }
    }
}
