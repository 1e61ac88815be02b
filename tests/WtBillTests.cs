/*
 * Checks WtBill on its own, without a database. It covers the per-column messages and the overall
 * error from IDataErrorInfo, and the order and suppression of change events.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Xunit;

namespace BelnoZa.Tests
{
	public class WtBillTests
	{
		[Fact]
		public void EachColumnKeepsItsFirstMessageUntilItsValueIsValid()
		{
			WtBill bill = new WtBill();
			IDataErrorInfo info = bill;
			bill.BillNo = "";
			bill.VehicleNo = "";
			Assert.Equal("单据编号不能为空", info["BillNo"]);
			Assert.Equal("车牌编号不能为空", info["VehicleNo"]);
			bill.VehicleNo = "粤B1234567";
			// A value that is now too long still shows the empty-value message, because a column
			// keeps its first message until its value is valid.
			Assert.Equal("车牌编号不能为空", info["VehicleNo"]);
			bill.VehicleNo = "粤B12345";
			Assert.Null(info["VehicleNo"]);
			bill.VehicleNo = "粤B1234567";
			// After a valid value, the next invalid one gets its own message.
			Assert.Equal("车牌编号长度不能大于8位", info["VehicleNo"]);
			Assert.Equal("BelnoZa.WtBill data is invalid.", info.Error);
			Assert.True(bill.HasErrors);
			bill.VehicleNo = "粤B12345";
			bill.BillNo = "WB001";
			Assert.Null(info["BillNo"]);
			Assert.Null(info.Error);
			Assert.False(bill.HasErrors);
		}

		[Fact]
		public void NewValueRaisesChangingThenChangedAndTheSameValueNeither()
		{
			WtBill bill = new WtBill();
			List<string> events = new List<string>();
			bill.PropertyChanging += (sender, e) => events.Add("changing:" + e.PropertyName);
			bill.PropertyChanged += (sender, e) => events.Add("changed:" + e.PropertyName);
			bill.GrossWt = 30;
			bill.GrossWt = 30;
			// The changing event carries an empty property name, and repeating the value 30 raises
			// no events at all.
			Assert.Equal(new[] { "changing:", "changed:GrossWt" }, events);
		}
	}
}
