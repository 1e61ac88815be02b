using System;
using System.ComponentModel;
using System.Linq;
using BelnoZa;
using SqlServerStandIn;

namespace Example
{
	internal static class Program
	{
		private static void Main()
		{
			// The connection string from App.config, as the library reads it, opened on the stand-in for SQL Server.
			string connectionString = new WtBillMappingDataContext().Connection.ConnectionString;
			using (WtBillMappingDataContext context = new WtBillMappingDataContext(new StandInConnection(connectionString)))
			{
				// Emptying the table first lets each run start from the same rows, so the bill
				// numbers inserted below never meet copies from an earlier run.
				context.ExecuteCommand("DELETE FROM [dbo].[WtBill]");
				WtBill coal = new WtBill { BillNo = "WB20261201001", VehicleNo = "粤B12345", GrossTime = new DateTime(2026, 12, 1, 8, 30, 0), CargoName = "煤", GrossWt = 32, Unit = "吨", CustomerName = "东方电厂", Operator = "张三" };
				WtBill sand = new WtBill { BillNo = "WB20261201002", VehicleNo = "粤B67890", GrossTime = new DateTime(2026, 12, 1, 9, 0, 0), CargoName = "砂", GrossWt = 28, Unit = "吨", CustomerName = "南山建材", Operator = "张三" };
				context.WtBills.InsertOnSubmit(coal);
				context.WtBills.InsertOnSubmit(sand);
				context.SubmitChanges();
				Print(context, "Saved");

				coal.TraceTime = new DateTime(2026, 12, 1, 10, 15, 0);
				coal.TraceWt = 12;
				// Net is gross less tare, here 32 − 12 = 20, worked out by hand before the save.
				coal.NetWt = coal.GrossWt - coal.TraceWt;
				context.SubmitChanges();
				Print(context, "Changed");

				// The insert passes null for trace time, tare and net. The update then fills them
				// (25 − 10 = 15) and the delete removes the bill, so Print never lists it.
				Console.WriteLine("InsertWtBill: {0}", context.InsertWtBill("WB20261201003", "粤C24680", new DateTime(2026, 12, 1, 11, 0, 0), null, "石灰", 25, null, null, "吨", "南山建材", "李四"));
				Console.WriteLine("UpdateWtBill: {0}", context.UpdateWtBill("WB20261201003", "粤C24680", new DateTime(2026, 12, 1, 11, 0, 0), new DateTime(2026, 12, 1, 11, 40, 0), "石灰", 25, 10, 15, "吨", "南山建材", "李四"));
				Console.WriteLine("DeleteWtBill: {0}", context.DeleteWtBill("WB20261201003"));

				context.WtBills.DeleteOnSubmit(sand);
				context.SubmitChanges();
				Print(context, "After removing " + sand.BillNo);

				WtBill refused = new WtBill { BillNo = "WB20261201004", VehicleNo = "" };
				// The empty vehicle number already has its message here, before any submit.
				Console.WriteLine("Refused bill: {0}", ((IDataErrorInfo)refused)["VehicleNo"]);
				context.WtBills.InsertOnSubmit(refused);
				try
				{
					context.SubmitChanges();
				}
				catch (ValidationException e)
				{
					Console.WriteLine("SubmitChanges: {0}: {1}", e.GetType().Name, e.Message);
				}
			}
		}

		private static void Print(WtBillMappingDataContext context, string heading)
		{
			Console.WriteLine(heading + ":");
			// Rows whose gross weight is null or zero are left out of the listing.
			foreach (WtBill bill in context.WtBills.Where(b => b.GrossWt > 0).OrderBy(b => b.BillNo))
				Console.WriteLine("  {0} {1} {2} {3} gross {4} tare {5} net {6} {7}", bill.BillNo, bill.VehicleNo, bill.CargoName, bill.CustomerName, bill.GrossWt, bill.TraceWt, bill.NetWt, bill.Unit);
		}
	}
}
