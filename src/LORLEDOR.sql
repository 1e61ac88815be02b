-- The database LORLEDOR: the table and the three procedures that WtBillMappingDataContext maps.
CREATE SCHEMA dbo;

CREATE TABLE dbo."WtBill" (
	"BillNo" varchar(13) NOT NULL PRIMARY KEY,
	"VehicleNo" varchar(8),
	"GrossTime" timestamp,
	"TraceTime" timestamp,
	"CargoName" varchar(50),
	"GrossWt" numeric(18,0),
	"TraceWt" numeric(18,0),
	"NetWt" numeric(18,0),
	"Unit" varchar(2),
	"CustomerName" varchar(50),
	"Operator" varchar(10)
);

-- Each procedure returns the number of rows that it inserted, changed or removed.
CREATE FUNCTION dbo."InsertWtBill"("BillNo" varchar, "VehicleNo" varchar, "GrossTime" timestamp, "TraceTime" timestamp, "CargoName" varchar, "GrossWt" numeric, "TraceWt" numeric, "NetWt" numeric, "Unit" varchar, "CustomerName" varchar, "Operator" varchar) RETURNS integer AS $$
	WITH changed AS (INSERT INTO dbo."WtBill" VALUES ($1, $2, $3, $4, $5, $6, $7, $8, $9, $10, $11) RETURNING 1)
	SELECT count(*)::integer FROM changed
$$ LANGUAGE sql;

CREATE FUNCTION dbo."UpdateWtBill"("BillNo" varchar, "VehicleNo" varchar, "GrossTime" timestamp, "TraceTime" timestamp, "CargoName" varchar, "GrossWt" numeric, "TraceWt" numeric, "NetWt" numeric, "Unit" varchar, "CustomerName" varchar, "Operator" varchar) RETURNS integer AS $$
	WITH changed AS (UPDATE dbo."WtBill" SET "VehicleNo" = $2, "GrossTime" = $3, "TraceTime" = $4, "CargoName" = $5, "GrossWt" = $6, "TraceWt" = $7, "NetWt" = $8, "Unit" = $9, "CustomerName" = $10, "Operator" = $11 WHERE "BillNo" = $1 RETURNING 1)
	SELECT count(*)::integer FROM changed
$$ LANGUAGE sql;

CREATE FUNCTION dbo."DeleteWtBill"("BillNo" varchar) RETURNS integer AS $$
	WITH changed AS (DELETE FROM dbo."WtBill" WHERE "BillNo" = $1 RETURNING 1)
	SELECT count(*)::integer FROM changed
$$ LANGUAGE sql;
