/*
 * Checks database setup and backup. A fresh server gets its tables and seed rows, running
 * CreateTables again keeps existing data without seeding twice, and a restore brings back the
 * state of the newest backup.
 */
using System.Data;
using System.Linq;
using Lanrovo;
using Xunit;

namespace Tests
{
    public class SetupTests
    {
        [Fact]
        public void NewServerGetsTablesAndSeedsAndRerunKeepsThem()
        {
            Datasource ds = Db.Fresh();
            Assert.True(ds.isConnected);
            Assert.False(Db.FoundOnNewServer);
            Person person = new Person(ds);
            DataTable users = person.LoadUsers();
            // Seeding leaves exactly one user, admin, with admin rights, and a Walk-in customer
            // listed first.
            Assert.Equal(1, users.Rows.Count);
            Assert.Equal("admin", users.Rows[0][2]);
            Assert.True(person.IsAdmin(System.Convert.ToInt32(users.Rows[0][0])));
            Assert.Equal("Walk-in", person.LoadCustomers().Rows[0][1]);
            Assert.Equal("Operator: Jane Sample", new Company(ds).CompanyDetails().Rows[0][2]);

            person.NewPerson(0, "Cruz", "Ana", "", "ana", System.DateTime.Today, "", "", "", "");
            // CreateTables runs inside Screen.Run so any message box it shows is answered instead
            // of blocking the test. Afterwards the added customer must remain, and users and
            // company details must not be doubled.
            Screen.Run(() => ds.CreateTables());
            Assert.Equal(2, person.LoadCustomers().Rows.Count);
            Assert.Equal(1, person.LoadUsers().Rows.Count);
            Assert.Equal(1, new Company(ds).CompanyDetails().Rows.Count);
        }
    
        [Fact]
        public void RestoreBringsBackWhatTheBackupHeld()
        {
            Datasource ds = Db.Shared;
            Company company = new Company(ds);
            company.BackupNow();
            // BackupNow records today as the date of the last backup.
            Assert.Equal(System.DateTime.Today, System.Convert.ToDateTime(company.LastBackup()).Date);
            Assert.True(company.DataBackup());
            Vendor vendor = new Vendor(ref ds);
            string kept = "Restore Vendor " + System.DateTime.Now.Ticks; // not in an older backup file
            vendor.NewVendor("V-R", kept, "", 0);
            Assert.True(company.DataBackup()); // the newer backup is the one restored
            vendor.NewVendor("V-L", "Late Vendor", "", 0);
            Assert.Contains(vendor.GetVendors().Rows.Cast<DataRow>(), r => (string)r[1] == "Late Vendor");

            // The restore must drop Late Vendor, which was added after the last backup, keep the
            // vendor saved in that backup, and leave a single user.
            Assert.True(company.DataRestore());
            Assert.Contains(vendor.GetVendors().Rows.Cast<DataRow>(), r => (string)r[1] == kept);
            Assert.DoesNotContain(vendor.GetVendors().Rows.Cast<DataRow>(), r => (string)r[1] == "Late Vendor");
            Assert.Equal(1, new Person(ds).LoadUsers().Rows.Count);
        }
    }
}
