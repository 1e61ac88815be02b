/*
 * Maps the dbo.WtBill table and three stored procedures onto .NET types with LINQ to SQL, and
 * checks bill records before they are saved. WtBillMappingDataContext opens a connection (by
 * default from the application settings), exposes the table as WtBill entities and forwards
 * insert, update and delete calls to stored procedures. WtBill holds one row. Its BillNo and
 * VehicleNo setters run checks that record messages in the error dictionary kept by BaseBusiness,
 * and BaseBusiness answers IDataErrorInfo queries from that dictionary. OnValidate re-runs both
 * checks on the current values and throws ValidationException if any message remains.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data;
using System.Collections.Generic;
using System.Reflection;
using System.Linq.Expressions;
using System.ComponentModel;
using System.Runtime.CompilerServices;
namespace BelnoZa
{
	[global::System.Data.Linq.Mapping.DatabaseAttribute(Name="LORLEDOR")]
	public class WtBillMappingDataContext : System.Data.Linq.DataContext
	{
		
		/// <summary>
		/// Static, so every context instance shares one attribute-based mapping, and the metadata
		/// read from the attributes on this class and on WtBill is built once rather than once per
		/// context.
		/// </summary>
		private static System.Data.Linq.Mapping.MappingSource mappingSource = new AttributeMappingSource();
		
    /// <summary>
    /// Takes the connection string from the application settings; the other constructors let
    /// callers supply their own connection or a different mapping source.
    /// </summary>
    public WtBillMappingDataContext() : 
            base(global::BelnoZa.Properties.Settings.Default.LORLEDORConnectionString, mappingSource)
    {
    }
    
    public WtBillMappingDataContext(string connection) : 
            base(connection, mappingSource)
    {
    }
    
    public WtBillMappingDataContext(System.Data.IDbConnection connection) : 
            base(connection, mappingSource)
    {
    }
    
    public WtBillMappingDataContext(string connection, System.Data.Linq.Mapping.MappingSource mappingSource) : 
            base(connection, mappingSource)
    {
    }
    
    public WtBillMappingDataContext(System.Data.IDbConnection connection, System.Data.Linq.Mapping.MappingSource mappingSource) : 
            base(connection, mappingSource)
    {
    }
		
		/// <summary>
		/// Each access returns this context's table of WtBill rows. Queries on it are translated to
		/// SQL against dbo.WtBill, and rows added through it are tracked by this context.
		/// </summary>
		public System.Data.Linq.Table<WtBill> WtBills
		{
			get
			{
				return this.GetTable<WtBill>();
			}
		}
		
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.InsertWtBill")]
		public int InsertWtBill([global::System.Data.Linq.Mapping.ParameterAttribute(Name="BillNo", DbType="VarChar(13)")] string billNo, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="VehicleNo", DbType="NVarChar(8)")] string vehicleNo, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="GrossTime", DbType="DateTime")] System.Nullable<System.DateTime> grossTime, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="TraceTime", DbType="DateTime")] System.Nullable<System.DateTime> traceTime, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="CargoName", DbType="NVarChar(50)")] string cargoName, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="GrossWt", DbType="Decimal")] System.Nullable<decimal> grossWt, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="TraceWt", DbType="Decimal")] System.Nullable<decimal> traceWt, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="NetWt", DbType="Decimal")] System.Nullable<decimal> netWt, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="Unit", DbType="VarChar(2)")] string unit, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="CustomerName", DbType="NVarChar(50)")] string customerName, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="Operator", DbType="NVarChar(10)")] string @operator)
		{
			// GetCurrentMethod must run inside this attributed method. ExecuteMethodCall reads the
			// Function and Parameter attributes from that MethodInfo to name the procedure and
			// bind each argument in order, so moving this call into a shared helper would map the
			// wrong method.
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), billNo, vehicleNo, grossTime, traceTime, cargoName, grossWt, traceWt, netWt, unit, customerName, @operator);
			// ReturnValue holds the procedure's integer return code, not a row set.
			return ((int)(result.ReturnValue));
		}
		
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.UpdateWtBill")]
		public int UpdateWtBill([global::System.Data.Linq.Mapping.ParameterAttribute(Name="BillNo", DbType="VarChar(13)")] string billNo, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="VehicleNo", DbType="NVarChar(8)")] string vehicleNo, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="GrossTime", DbType="DateTime")] System.Nullable<System.DateTime> grossTime, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="TraceTime", DbType="DateTime")] System.Nullable<System.DateTime> traceTime, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="CargoName", DbType="NVarChar(50)")] string cargoName, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="GrossWt", DbType="Decimal")] System.Nullable<decimal> grossWt, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="TraceWt", DbType="Decimal")] System.Nullable<decimal> traceWt, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="NetWt", DbType="Decimal")] System.Nullable<decimal> netWt, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="Unit", DbType="VarChar(2)")] string unit, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="CustomerName", DbType="NVarChar(50)")] string customerName, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="Operator", DbType="NVarChar(10)")] string @operator)
		{
			// Same binding as InsertWtBill, but the arguments go to the dbo.UpdateWtBill
			// parameters.
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), billNo, vehicleNo, grossTime, traceTime, cargoName, grossWt, traceWt, netWt, unit, customerName, @operator);
			return ((int)(result.ReturnValue));
		}
		
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.DeleteWtBill")]
		public int DeleteWtBill([global::System.Data.Linq.Mapping.ParameterAttribute(Name="BillNo", DbType="VarChar(13)")] string billNo)
		{
			// Only the key is passed, so the procedure identifies the row by BillNo alone.
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), billNo);
			return ((int)(result.ReturnValue));
		}
	}
}
namespace BelnoZa
{
    using System;
    using System.Collections.Generic;

    public class BaseBusiness : IDataErrorInfo
    {
        /// <summary>
        /// Keyed by property name, with at most one message per property; the indexer reports
        /// exactly these messages.
        /// </summary>
        private Dictionary<string, string> validationErrors;

        public BaseBusiness()
        {
            validationErrors = new Dictionary<string, string>();
        }

        /// <summary>
        /// An existing message is kept, not replaced. If VehicleNo already has the empty-value
        /// message and then gets a nine-character value, the length message is dropped and the
        /// empty message stays until RemoveError runs.
        /// </summary>
        protected void AddError(string columnName, string msg)
        {
            if (!validationErrors.ContainsKey(columnName))
            {
                validationErrors.Add(columnName, msg);
            }
        }

        /// <summary>
        /// Called once a value passes its check; nothing happens if the property had no recorded
        /// error.
        /// </summary>
        protected void RemoveError(string columnName)
        {
            if (validationErrors.ContainsKey(columnName))
            {
                validationErrors.Remove(columnName);
            }
        }

        #region IDataErrorInfo 成员

        public string Error
        {
            get {
                if (validationErrors.Count > 0)
                {
                    // For a WtBill this yields "BelnoZa.WtBill data is invalid.", because
                    // GetType() gives the full type name of the runtime class.
                    return string.Format("{0} data is invalid.", this.GetType().ToString());
                }
                else
                    return null;
            }
        }

        /// <summary>
        /// True while any property still has a message; OnValidate uses this to decide whether to
        /// throw.
        /// </summary>
        public virtual bool HasErrors
        {
            get { return validationErrors.Count > 0; }
        }



        /// <summary>
        /// Returns null for a property without a message, which IDataErrorInfo consumers such as
        /// data binding read as valid.
        /// </summary>
        public string this[string columnName]
        {
            get {
                if (validationErrors.ContainsKey(columnName))
                {
                    return validationErrors[columnName];
                }
                else
                    return null;
            }
        }
        #endregion
    }

    

    public class EmptyPlaceholder
    {
    }
}
namespace BelnoZa
{
	[Table(Name="dbo.WtBill")]
    public class WtBill : BaseBusiness, INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared instance with an empty property name is sent for every change, so listeners
		/// learn that the object is about to change but not which property.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private string _BillNo;
		
		private string _VehicleNo;
		
		private System.Nullable<System.DateTime> _GrossTime;
		
		private System.Nullable<System.DateTime> _TraceTime;
		
		private string _CargoName;
		
		private System.Nullable<decimal> _GrossWt;
		
		private System.Nullable<decimal> _TraceWt;
		
		private System.Nullable<decimal> _NetWt;
		
		private string _Unit;
		
		private string _CustomerName;
		
		private string _Operator;
		
		/// <summary>
		/// Runs before the new value is stored and only records an error; the assignment still goes
		/// ahead when the value is rejected.
		/// </summary>
		private void OnBillNoChanging(string value)
		{
			CheckBillNo(value);
		}

        private void CheckBillNo(string value)
        {
            // Both null and "" fail, but " " passes because IsNullOrEmpty does not trim
            // whitespace.
            if (string.IsNullOrEmpty(value))
            {
                AddError("BillNo", "单据编号不能为空");
            }
            else
            {
                RemoveError("BillNo");
            }

        }

		private void OnVehicleNoChanging(string value)
		{
			CheckVehicleNo(value);
		}

        /// <summary>
        /// The emptiness test comes first, so null never reaches value.Length. For example,
        /// "AB12345" (7 characters) clears the error, "AB123456X" (9 characters) records the length
        /// error, and null records the empty error.
        /// </summary>
        private void CheckVehicleNo(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                AddError("VehicleNo", "车牌编号不能为空");
            }
            else if (value.Length > 8)
            {
                AddError("VehicleNo", "车牌编号长度不能大于8位");
            }
            else
            {
                RemoveError("VehicleNo");
            }
        }

        /// <summary>
        /// Checks the current values again because the setters only run on assignment. A new WtBill
        /// whose BillNo was never set has no recorded error until this runs. The same checks run
        /// whatever the change action is.
        /// </summary>
        private void OnValidate(System.Data.Linq.ChangeAction action)
        {
            CheckBillNo(this.BillNo);
            CheckVehicleNo(this.VehicleNo);

            // Error yields the type-name message, so the exception text names the entity type
            // rather than the failing properties; the per-property messages stay readable through
            // the indexer.
            if (HasErrors)
                throw new ValidationException(Error);

        }

		public WtBill()
		{
		}
		
		/// <summary>
		/// Primary key of the mapped table; LINQ to SQL uses it to identify and track each entity.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BillNo", DbType="VarChar(13) NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public string BillNo
		{
			get
			{
				return this._BillNo;
			}
			set
			{
				// Assigning the same value again skips validation and both notifications. The
				// string != operator compares by content, ordinally.
				if ((this._BillNo != value))
				{
       				 // Validation comes before SendPropertyChanging, so the error state is updated
       				 // before any listener hears of the change.
       				 this.OnBillNoChanging(value);
					// Raised before the field changes, so a change-tracking DataContext can
					// capture the original value first.
					this.SendPropertyChanging();
					this._BillNo = value;
					this.SendPropertyChanged("BillNo");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_VehicleNo", DbType="NVarChar(8)")]
		public string VehicleNo
		{
			get
			{
				return this._VehicleNo;
			}
			set
			{
				if ((this._VehicleNo != value))
				{
                    // Same order as BillNo: the check runs first and records any error, then the
                    // notifications fire and the value is stored even when rejected.
                    this.OnVehicleNoChanging(value);
					this.SendPropertyChanging();
					this._VehicleNo = value;
					this.SendPropertyChanged("VehicleNo");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_GrossTime", DbType="DateTime")]
		public System.Nullable<System.DateTime> GrossTime
		{
			get
			{
				return this._GrossTime;
			}
			set
			{
				// The lifted != operator on Nullable treats null and null as equal, so clearing an
				// already-empty time raises no events.
				if ((this._GrossTime != value))
				{
					this.SendPropertyChanging();
					this._GrossTime = value;
					this.SendPropertyChanged("GrossTime");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TraceTime", DbType="DateTime")]
		public System.Nullable<System.DateTime> TraceTime
		{
			get
			{
				return this._TraceTime;
			}
			set
			{
				if ((this._TraceTime != value))
				{
					this.SendPropertyChanging();
					this._TraceTime = value;
					this.SendPropertyChanged("TraceTime");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CargoName", DbType="NVarChar(50)")]
		public string CargoName
		{
			get
			{
				return this._CargoName;
			}
			set
			{
				if ((this._CargoName != value))
				{
					this.SendPropertyChanging();
					this._CargoName = value;
					this.SendPropertyChanged("CargoName");
				}
			}
		}
		
		/// <summary>
		/// Scale 0 in the column type means the stored column keeps no decimal places.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_GrossWt", DbType="Decimal(18,0)")]
		public System.Nullable<decimal> GrossWt
		{
			get
			{
				return this._GrossWt;
			}
			set
			{
				if ((this._GrossWt != value))
				{
					this.SendPropertyChanging();
					this._GrossWt = value;
					this.SendPropertyChanged("GrossWt");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TraceWt", DbType="Decimal(18,0)")]
		public System.Nullable<decimal> TraceWt
		{
			get
			{
				return this._TraceWt;
			}
			set
			{
				if ((this._TraceWt != value))
				{
					this.SendPropertyChanging();
					this._TraceWt = value;
					this.SendPropertyChanged("TraceWt");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NetWt", DbType="Decimal(18,0)")]
		public System.Nullable<decimal> NetWt
		{
			get
			{
				return this._NetWt;
			}
			set
			{
				if ((this._NetWt != value))
				{
					this.SendPropertyChanging();
					this._NetWt = value;
					this.SendPropertyChanged("NetWt");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Unit", DbType="VarChar(2)")]
		public string Unit
		{
			get
			{
				return this._Unit;
			}
			set
			{
				if ((this._Unit != value))
				{
					this.SendPropertyChanging();
					this._Unit = value;
					this.SendPropertyChanged("Unit");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CustomerName", DbType="NVarChar(50)")]
		public string CustomerName
		{
			get
			{
				return this._CustomerName;
			}
			set
			{
				if ((this._CustomerName != value))
				{
					this.SendPropertyChanging();
					this._CustomerName = value;
					this.SendPropertyChanged("CustomerName");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Operator", DbType="NVarChar(10)")]
		public string Operator
		{
			get
			{
				return this._Operator;
			}
			set
			{
				if ((this._Operator != value))
				{
					this.SendPropertyChanging();
					this._Operator = value;
					this.SendPropertyChanged("Operator");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;

        public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void SendPropertyChanging()
		{
			// With no subscribers the call does nothing, so an entity that no context is tracking
			// changes silently.
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				// A new args object per call carries the real property name, unlike the shared
				// empty one used for the changing event.
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
namespace BelnoZa.Properties
{
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "9.0.0.0")]
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        /// <summary>
        /// Synchronized wraps the single instance so its reads and writes are locked, letting any
        /// thread use Default.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>
        /// The default value applies only when the application configuration has no entry of this
        /// name.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Data Source=127.0.0.1;Initial Catalog=LORLEDOR;User ID=sa;Password=YOUR_PASSWORD")]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.ConnectionString)]
        public string LORLEDORConnectionString {
            get {
                // Read-only because the setting is application-scoped; the value comes from
                // configuration at run time.
                return ((string)(this["LORLEDORConnectionString"]));
            }
        }
    }
}
namespace BelnoZa
{
    /// <summary>
    /// Thrown by WtBill.OnValidate and carries only the message it is given.
    /// </summary>
    public class ValidationException : Exception
    {
        public ValidationException(string Message) : base(Message) { }
        public ValidationException(string Message, Exception InnerException) : base(Message, InnerException) { }
    }
    }
