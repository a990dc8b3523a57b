/*
 * Tests Company against the shared database: saving company details, registering an invoice prefix
 * and numbering a sale under it, opening and closing the store, counting software use, and
 * deleting a sale's entries. The invoice test saves one sale under the new prefix id with start
 * number 100 and expects the stored invoice number to join the two. The store test checks that a
 * store closes once per opening and that each GetSoftwareUse call returns one more than the call
 * before it.
 */
using System;
using Lanrovo;
using Xunit;

namespace Tests
{
    public class CompanyTests
    {
        [Fact]
        public void CompanyDetailsAndInvoiceNumbering()
        {
            Datasource ds = Db.Shared;
            Company company = new Company(ds);
            Transaction transaction = new Transaction(ds);
            Assert.True(company.UpdateCompany(new[] { "Corner Shop", "Op", "Main St", "e@x", "TIN", "P1", "f1", "f2", "f3" }));
            Assert.Equal("Corner Shop", company.CompanyDetails().Rows[0][1]);
            // The name asserted here is not the one UpdateCompany just saved.
            Assert.Equal("____ Store", company.CompanyName()[0]);

            int uid = Data.Person(ds, 1, "cashier-inv");
            Assert.True(company.ResetInvoice(uid, "QZ", 100)); // the first prefix of a new server
            Assert.False(company.ResetInvoice(uid, "QZ", 5)); // a used prefix is refused
            int prefixId = company.GetInvoicePrefixId("QZ");
            Assert.Equal("QZ", company.GetInvoicePrefix(prefixId));
            // Given true, the call takes a full invoice number and returns the id and the prefix
            // as strings, id first.
            Assert.Equal(new[] { prefixId.ToString(), "QZ" }, company.GetInvoicePrefixId("QZ 00100", true));
            Assert.Equal(100, company.StartingInvoice("QZ"));
            Assert.Equal("QZ", transaction.InvoicePrefix());

            // NewInvoice is read before the sale is saved and must equal the id the save produces.
            int next = transaction.NewInvoice();
            transaction.NewTransaction(uid, 1, 10, new DateTime(2003, 4, 5, 10, 0, 0),
                Data.Lines(Data.Line(1, 10, 1, 1, 5)), prefixId, 100, 0, "");
            Assert.Equal(next, transaction.LastTransactionId());
            Assert.Equal(1, company.InvoiceNumberCount("QZ"));
            // The start number 100 is padded to five digits after the prefix and a space.
            Assert.Equal("QZ 00100", transaction.GetSavedInvoiceNumber(next));
        }

        [Fact]
        public void StoreOpenCloseAndUseCount()
        {
            Datasource ds = Db.Shared;
            Company company = new Company(ds);
            Assert.True(company.OpenStore());
            Assert.True(company.CloseStore());
            Assert.False(company.CloseStore()); // nothing open any more
            int uses = company.GetSoftwareUse();
            Assert.True(uses > 0);
            Assert.Equal(uses + 1, company.GetSoftwareUse());

            int trx = Data.Sale(ds, 2, 1, 20, new DateTime(2003, 4, 6, 9, 0, 0),
                Data.Lines(Data.Line(1, 10, 1, 1, 5), Data.Line(1, 10, 1, 1, 5)));
            // A sale with two lines gives a count of 2, and afterwards its invoice lists no items.
            Assert.Equal(2, company.DeleteEntry(trx));
            Assert.Equal(0, new Transaction(ds).LoadInvoiceItems(trx).Rows.Count);
        }
    }
}
