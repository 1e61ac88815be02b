/*
 * Exercises WtBillMappingDataContext over StandInConnection against a live database. The tests
 * cover filtered and ordered queries with First, Take and Count, and saving, changing and removing
 * bills through SubmitChanges. They also cover the refusal of invalid bills and the row counts the
 * three procedure methods return. Each test writes through one context and reads back through
 * fresh ones from NewContext, so the assertions see what reached the database rather than objects
 * the writing context already holds.
 */
using System;
using System.Linq;
using SqlServerStandIn;
using Xunit;

namespace BelnoZa.Tests
{
	/// <summary>
	/// Runs against the database that stubs/start-database.sh starts. One class, so that xunit runs
	/// these one after another; each starts with an empty table.
	/// </summary>
	public class DatabaseTests
	{
		private const string ConnectionString = "Data Source=localhost;Initial Catalog=LORLEDOR;User ID=sa;Password=sa";

		public DatabaseTests()
		{
			// xunit builds a new instance for every test, so this delete runs before each one.
			NewContext().ExecuteCommand("DELETE FROM [dbo].[WtBill]");
		}

		private static WtBillMappingDataContext NewContext()
		{
			return new WtBillMappingDataContext(new StandInConnection(ConnectionString));
		}

		private static WtBill Bill(string billNo, string vehicleNo, decimal grossWt)
		{
			// A fixed GrossTime lets a read-back compare the time exactly.
			return new WtBill { BillNo = billNo, VehicleNo = vehicleNo, GrossWt = grossWt, GrossTime = new DateTime(2026, 12, 1, 8, 30, 0) };
		}

		[Fact]
		public void QueryFiltersOrdersAndTakes()
		{
			WtBillMappingDataContext context = NewContext();
			context.WtBills.InsertAllOnSubmit(new[] { Bill("WB001", "粤B10001", 20), Bill("WB002", "粤B10002", 35), Bill("WB003", "粤B10003", 5) });
			context.SubmitChanges();

			// The gross-weight filter drops WB003 (5), and descending order puts WB002 (35) before
			// WB001 (20).
			IQueryable<WtBill> heavy = NewContext().WtBills.Where(b => b.GrossWt > 10).OrderByDescending(b => b.GrossWt);
			Assert.Equal(new[] { "WB002", "WB001" }, heavy.Select(b => b.BillNo).ToArray());
			Assert.Equal("粤B10002", heavy.First().VehicleNo);
			Assert.Equal(new[] { "WB002" }, heavy.Take(1).Select(b => b.BillNo).ToArray());
			// With three rows stored, Take(2) must limit the count to 2 rather than 3.
			Assert.Equal(2, NewContext().WtBills.Take(2).Count());
			Assert.Equal(3, NewContext().WtBills.Count());
		}

		[Fact]
		public void SubmitChangesSavesChangesAndRemovesBills()
		{
			WtBillMappingDataContext context = NewContext();
			WtBill bill = Bill("WB001", "粤B10001", 20);
			context.WtBills.InsertOnSubmit(bill);
			context.SubmitChanges();
			WtBill saved = NewContext().WtBills.Single(b => b.BillNo == "WB001");
			// GrossWt is compared as 20m because the boxed value must be a decimal to equal the
			// stored one.
			Assert.Equal(new object[] { "粤B10001", 20m, new DateTime(2026, 12, 1, 8, 30, 0) }, new object[] { saved.VehicleNo, saved.GrossWt, saved.GrossTime });

			bill.TraceWt = 8;
			bill.NetWt = 12;
			// This second submit changes only the tracked bill, writing the tare and net set just
			// above (20 − 8 = 12).
			context.SubmitChanges();
			saved = NewContext().WtBills.Single(b => b.BillNo == "WB001");
			Assert.Equal(new decimal?[] { 20, 8, 12 }, new[] { saved.GrossWt, saved.TraceWt, saved.NetWt });

			context.WtBills.DeleteOnSubmit(bill);
			context.SubmitChanges();
			Assert.Equal(0, NewContext().WtBills.Count());
		}

		[Fact]
		public void SubmitChangesRefusesAnInvalidBillAndWritesNothing()
		{
			// One bill has no bill number, and one has a vehicle number of nine characters, over
			// the limit of eight. Each goes into its own context, so the first refused insert is
			// not still pending when the second is submitted.
			foreach (WtBill bill in new[] { new WtBill { VehicleNo = "粤B10001" }, Bill("WB001", "粤B1000123", 20) })
			{
				WtBillMappingDataContext context = NewContext();
				context.WtBills.InsertOnSubmit(bill);
				ValidationException refused = Assert.Throws<ValidationException>(() => context.SubmitChanges());
				// This is the same text that IDataErrorInfo.Error gives in WtBillTests.
				Assert.Equal("BelnoZa.WtBill data is invalid.", refused.Message);
			}
			Assert.Equal(0, NewContext().WtBills.Count());
		}

		[Fact]
		public void ProceduresReturnTheRowsTheyChanged()
		{
			WtBillMappingDataContext context = NewContext();
			Assert.Equal(1, context.InsertWtBill("WB001", "粤B10001", new DateTime(2026, 12, 1, 8, 30, 0), null, "煤", 30, null, null, "吨", "客户甲", "张三"));
			Assert.Equal("煤", NewContext().WtBills.Single().CargoName);

			Assert.Equal(1, context.UpdateWtBill("WB001", "粤B10001", new DateTime(2026, 12, 1, 8, 30, 0), new DateTime(2026, 12, 1, 9, 0, 0), "煤", 30, 10, 20, "吨", "客户甲", "张三"));
			WtBill updated = NewContext().WtBills.Single();
			Assert.Equal(new decimal?[] { 30, 10, 20 }, new[] { updated.GrossWt, updated.TraceWt, updated.NetWt });

			Assert.Equal(1, context.DeleteWtBill("WB001"));
			Assert.Equal(0, NewContext().WtBills.Count());
			// Once the bill is gone, update and delete find no row and return 0. The update
			// accepts null for every other argument.
			Assert.Equal(0, context.UpdateWtBill("WB001", null, null, null, null, null, null, null, null, null, null));
			Assert.Equal(0, context.DeleteWtBill("WB001"));
		}
	}
}
