// Stands in for SQL Server, which cannot be had here: a connection made from a SQL Server connection
// string that opens that database on PostgreSQL through Npgsql, and runs the T-SQL that LINQ to SQL
// sends, rewriting only what PostgreSQL reads otherwise. Only the members LINQ to SQL calls do work.
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;
using Npgsql;

namespace SqlServerStandIn
{
	public class StandInConnection : DbConnection
	{
		private readonly NpgsqlConnection postgres = new NpgsqlConnection();

		private string connectionString;

		public StandInConnection(string connectionString)
		{
			this.ConnectionString = connectionString;
		}

		/// <summary>
		/// Data Source, Initial Catalog, User ID and Password of the SQL Server string name the host,
		/// database, user and password on PostgreSQL.
		/// </summary>
		public override string ConnectionString
		{
			get { return this.connectionString; }
			set
			{
				DbConnectionStringBuilder sqlServer = new DbConnectionStringBuilder { ConnectionString = value };
				this.postgres.ConnectionString = new NpgsqlConnectionStringBuilder
				{
					Host = (string)sqlServer["Data Source"],
					Database = (string)sqlServer["Initial Catalog"],
					Username = (string)sqlServer["User ID"],
					Password = (string)sqlServer["Password"]
				}.ConnectionString;
				this.connectionString = value;
			}
		}

		public override string Database { get { return this.postgres.Database; } }

		public override string DataSource { get { return this.postgres.DataSource; } }

		public override string ServerVersion { get { return this.postgres.ServerVersion; } }

		public override ConnectionState State { get { return this.postgres.State; } }

		public override void ChangeDatabase(string databaseName) { this.postgres.ChangeDatabase(databaseName); }

		public override void Open() { this.postgres.Open(); }

		public override void Close() { this.postgres.Close(); }

		protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
		{
			return new StandInTransaction(this, this.postgres.BeginTransaction(isolationLevel));
		}

		protected override DbCommand CreateDbCommand()
		{
			return new StandInCommand(this, this.postgres.CreateCommand());
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				this.postgres.Dispose();
			base.Dispose(disposing);
		}
	}

	/// <summary>
	/// LINQ to SQL refuses a transaction whose Connection is not the connection it was given.
	/// </summary>
	internal class StandInTransaction : DbTransaction
	{
		private readonly StandInConnection connection;

		internal readonly NpgsqlTransaction Postgres;

		internal StandInTransaction(StandInConnection connection, NpgsqlTransaction postgres)
		{
			this.connection = connection;
			this.Postgres = postgres;
		}

		protected override DbConnection DbConnection { get { return this.connection; } }

		public override IsolationLevel IsolationLevel { get { return this.Postgres.IsolationLevel; } }

		public override void Commit() { this.Postgres.Commit(); }

		public override void Rollback() { this.Postgres.Rollback(); }

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				this.Postgres.Dispose();
			base.Dispose(disposing);
		}
	}

	internal class StandInCommand : DbCommand
	{
		private readonly StandInConnection connection;

		private readonly NpgsqlCommand postgres;

		private StandInTransaction transaction;

		internal StandInCommand(StandInConnection connection, NpgsqlCommand postgres)
		{
			this.connection = connection;
			this.postgres = postgres;
		}

		/// <summary>
		/// Takes T-SQL and holds it as PostgreSQL: [names] become "names"; TOP (n) becomes LIMIT n at
		/// the end of its SELECT, which ends at the parenthesis that closes around it or at the end;
		/// EXEC @RETURN_VALUE = proc @Name = value, ... becomes a call of the function of that name with
		/// named arguments, whose result fills the output parameter @RETURN_VALUE.
		/// </summary>
		public override string CommandText
		{
			get { return this.postgres.CommandText; }
			set
			{
				string sql = Regex.Replace(value, @"\[([^\]]*)\]", "\"$1\"");
				Match exec = Regex.Match(sql, @"^EXEC @RETURN_VALUE = (\S+) (.*)$", RegexOptions.Singleline);
				if (exec.Success)
					sql = "SELECT " + exec.Groups[1].Value + "(" + Regex.Replace(exec.Groups[2].Value, @"@(\w+) = ", "\"$1\" => ") + ") AS \"RETURN_VALUE\"";
				for (Match top; (top = Regex.Match(sql, @"TOP \(([^)]*)\) ")).Success; )
				{
					int end = top.Index + top.Length;
					for (int depth = 0; end < sql.Length && (depth > 0 || sql[end] != ')'); end++)
						depth += sql[end] == '(' ? 1 : sql[end] == ')' ? -1 : 0;
					sql = (sql.Substring(0, end) + " LIMIT " + top.Groups[1].Value + sql.Substring(end)).Remove(top.Index, top.Length);
				}
				this.postgres.CommandText = sql;
			}
		}

		public override int CommandTimeout
		{
			get { return this.postgres.CommandTimeout; }
			set { this.postgres.CommandTimeout = value; }
		}

		public override CommandType CommandType
		{
			get { return this.postgres.CommandType; }
			set { this.postgres.CommandType = value; }
		}

		public override bool DesignTimeVisible { get; set; }

		public override UpdateRowSource UpdatedRowSource
		{
			get { return this.postgres.UpdatedRowSource; }
			set { this.postgres.UpdatedRowSource = value; }
		}

		protected override DbConnection DbConnection
		{
			get { return this.connection; }
			set { throw new System.NotSupportedException(); }
		}

		protected override DbParameterCollection DbParameterCollection { get { return this.postgres.Parameters; } }

		protected override DbTransaction DbTransaction
		{
			get { return this.transaction; }
			set
			{
				this.transaction = (StandInTransaction)value;
				this.postgres.Transaction = this.transaction == null ? null : this.transaction.Postgres;
			}
		}

		public override void Cancel() { this.postgres.Cancel(); }

		public override int ExecuteNonQuery() { return this.postgres.ExecuteNonQuery(); }

		public override object ExecuteScalar() { return this.postgres.ExecuteScalar(); }

		public override void Prepare() { this.postgres.Prepare(); }

		protected override DbParameter CreateDbParameter() { return this.postgres.CreateParameter(); }

		protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) { return this.postgres.ExecuteReader(behavior); }
	}
}
