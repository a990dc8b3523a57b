-- The tables of the inventory's Access data file, for the PostgreSQL database that stands in for it
-- (through the Access driver name in stubs/services.sh). Column order matters: the code reads rows
-- by position. Safe to run again.
CREATE TABLE IF NOT EXISTS Items(Id serial PRIMARY KEY, ItemId varchar(50), ItemName varchar(100),
  CategoryId int DEFAULT 0, LocationId int DEFAULT 0, ManufacturerId int DEFAULT 0, VendorId int DEFAULT 0,
  PurchasedPrice float DEFAULT 0, SellingPrice float DEFAULT 0);
CREATE TABLE IF NOT EXISTS ItemInventory(Id serial PRIMARY KEY, ItemId int, AvailableOnStock int DEFAULT 0,
  TotalOnStock int DEFAULT 0, Reserved int DEFAULT 0, Ordered int DEFAULT 0, Damaged int DEFAULT 0,
  Released int DEFAULT 0);
CREATE TABLE IF NOT EXISTS Transactions(Id serial PRIMARY KEY, TransactionDate timestamp, TypeId int, Notee varchar(255));
CREATE TABLE IF NOT EXISTS TransactionItems(Id serial PRIMARY KEY, TransactionId int, ItemId int, Units int DEFAULT 0,
  UnitPrice float DEFAULT 0);
CREATE TABLE IF NOT EXISTS Categories(Id serial PRIMARY KEY, Category varchar(100));
CREATE TABLE IF NOT EXISTS Locations(Id serial PRIMARY KEY, Location varchar(100));
CREATE TABLE IF NOT EXISTS Manufacturers(Id serial PRIMARY KEY, Manufacturer varchar(100));
CREATE TABLE IF NOT EXISTS Vendors(Id serial PRIMARY KEY, Vendor varchar(100));
-- Access's DateValue: the date part of a date text, read as month/day/year.
CREATE OR REPLACE FUNCTION DateValue(text) RETURNS timestamp AS $$ SELECT $1::date::timestamp $$ LANGUAGE sql;
