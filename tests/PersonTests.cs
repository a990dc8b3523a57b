/*
 * Tests Person against the shared database: personal data, customer credit extras, the employee
 * admin flag, login codes, and timekeeping entries that Login opens and IsLoggedIn or NewLogout
 * close.
 */
using System;
using System.Data;
using Lanrovo;
using Xunit;

namespace Tests
{
    public class PersonTests
    {
        [Fact]
        public void PeopleAreKeptWithTheirExtrasAndCodes()
        {
            Datasource ds = Db.Shared;
            Person person = new Person(ds);
            // A first argument of 1 makes an employee and 0 a customer, as the login checks below
            // show.
            int emp = Data.Person(ds, 1, "clerk-p");
            int cust = Data.Person(ds, 0, "buyer-p");
            Assert.True(emp > 0 && cust > 0);
            Assert.True(person.UpdatePerson(cust, "O'Hara", "Ann", "", "buyer-p", new DateTime(1980, 5, 6), "Addr", "a@x", "1", "2"));
            // The apostrophe in "O'Hara" is stored as a backtick.
            Assert.Equal("O`Hara", person.GetPerson(cust).Rows[0][3]);
            Assert.Equal("buyer-p", person.GetNickname(cust));

            // The credit limit 1500 is read back by GetCreditLimit and from column 2 of
            // LoadCustomerCreditInfo, which lists last name then first name first.
            Assert.True(person.SetCustomerExtra(cust, 1, "SC-1", "3/4/2020", "Cebu", 1500));
            Assert.Equal(1500.0, person.GetCreditLimit(cust));
            DataTable credit = person.LoadCustomerCreditInfo(cust);
            Assert.Equal("O`Hara", credit.Rows[0][0]);
            Assert.Equal("Ann", credit.Rows[0][1]);
            Assert.Equal(1500.0, Convert.ToDouble(credit.Rows[0][2]));

            int other = Data.Person(ds, 1, "clerk-p2"); // new staff share no code
            Assert.NotEqual(person.GetPerson(emp).Rows[0][2], person.GetPerson(other).Rows[0][2]);

            Assert.False(person.IsAdmin(emp));
            // After SetEmployeeExtra is called with 1 as its second argument, IsAdmin reports the
            // employee as an admin.
            Assert.True(person.SetEmployeeExtra(emp, 1, 0));
            Assert.True(person.IsAdmin(emp));

            Assert.True(person.ChangeCode("secret", emp));
            // CheckCode returns the employee id when the code matches and 0 when it does not.
            Assert.Equal(emp, person.CheckCode("secret", emp));
            Assert.Equal(0, person.CheckCode("wrong", emp));
            Assert.Equal("clerk-p", person.GetUser("secret", emp).Rows[0][1]);
            Assert.Equal(0, person.GetUser("secret", cust).Rows.Count); // customers have no login
        }

        [Fact]
        public void TimekeepingLogsInAndOut()
        {
            Datasource ds = Db.Shared;
            Person person = new Person(ds);
            int emp = Data.Person(ds, 1, "clerk-t");
            Assert.True(person.Login(emp));
            Assert.Equal(0, person.LoadTimekeeping(emp, DateTime.Today, DateTime.Today).Rows.Count); // still in
            person.IsLoggedIn(emp); // logs the open entry out
            DataTable t = person.LoadTimekeeping(emp, DateTime.Today, DateTime.Today);
            Assert.Equal(1, t.Rows.Count);
            int id = Convert.ToInt32(t.Rows[0][2]);
            Assert.False(person.Logout(emp)); // nothing open

            DateTime logout = DateTime.Today.AddHours(17);
            // The entry id taken from column 2 gets a 17:00 logout, and NewLogout returns 1 for
            // the updated row.
            Assert.Equal(1, person.NewLogout(id, logout));
            // With a single argument, LoadTimekeeping takes the entry id rather than the employee
            // id, and it returns the logout time in column 1.
            Assert.Equal(logout, Convert.ToDateTime(person.LoadTimekeeping(id).Rows[0][1]));
        }
    }
}
