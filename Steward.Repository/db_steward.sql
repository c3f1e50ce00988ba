-- The schema of db_steward: a table per entity of Steward.Model, the views and procedures that the repository calls.
CREATE TABLE Area (ID int AUTO_INCREMENT PRIMARY KEY, Name varchar(100));
CREATE TABLE Building (ID int AUTO_INCREMENT PRIMARY KEY, Area_ID int, Address varchar(200), Active bool);
CREATE TABLE Apartment (ID int AUTO_INCREMENT PRIMARY KEY, Building_ID int, ClientNumber varchar(20), Family varchar(100), ApartNumber varchar(10));
CREATE TABLE Loan (ID int AUTO_INCREMENT PRIMARY KEY, Building_ID int, ClientNumber varchar(20), Name varchar(100), Fund int, Active bool);
CREATE TABLE LoanCash (ID int AUTO_INCREMENT PRIMARY KEY, Loan_ID int, Debit double, Credit double, Date datetime, Source_ID int);
CREATE TABLE Expense (ID int AUTO_INCREMENT PRIMARY KEY, PaidAmount double, PaymentDate datetime);
CREATE TABLE CustomDuties (ID int AUTO_INCREMENT PRIMARY KEY, Expense_ID int, BuildingFeeCharacteristics_ID int);
CREATE TABLE BuildingFeeCharacteristics (ID int AUTO_INCREMENT PRIMARY KEY, Building_ID int, Fee_ID int);
CREATE TABLE Task (ID int AUTO_INCREMENT PRIMARY KEY, Name varchar(200), Repeatability tinyint, StartDate datetime, EndDate datetime,
    Notes text, Resolver_ID int, ResolveInfo text, Public tinyint);
CREATE TABLE BuildingDeliverer (ID int AUTO_INCREMENT PRIMARY KEY, Building_ID int, Deliverer_ID int);
CREATE TABLE UserBuilding (ID int AUTO_INCREMENT PRIMARY KEY, User_ID int, Building_ID int);
CREATE TABLE ApInitCash (ID int AUTO_INCREMENT PRIMARY KEY, Apartment_ID int, Date datetime);
CREATE TABLE Deliverer (ID int AUTO_INCREMENT PRIMARY KEY);
CREATE TABLE User (ID int AUTO_INCREMENT PRIMARY KEY);
CREATE TABLE Fee (ID int AUTO_INCREMENT PRIMARY KEY);
CREATE TABLE ApartmentCash (ID int AUTO_INCREMENT PRIMARY KEY, Apartment_ID int, Name varchar(100), Fund int,
    Debit double, Credit double, Date datetime, Source_ID int);
CREATE TABLE Periods (ID int AUTO_INCREMENT PRIMARY KEY, Building_ID int, Period date, Active bool);

CREATE VIEW BuildingsVM AS SELECT B.ID, A.Name Area, B.Address FROM Building B LEFT JOIN Area A ON A.ID = B.Area_ID;

DELIMITER //
CREATE PROCEDURE StrikeBalance(_Building_ID int, _ActivePeriod date)
BEGIN
    UPDATE Periods SET Active = 0 WHERE Building_ID = _Building_ID AND Active;
    INSERT INTO Periods (Building_ID, Period, Active) VALUES (_Building_ID, _ActivePeriod + INTERVAL 1 MONTH, 1);
END//
CREATE PROCEDURE RestorePeriod(_Building_ID int)
BEGIN
    DELETE FROM Periods WHERE Building_ID = _Building_ID AND Active;
    UPDATE Periods SET Active = 1 WHERE Building_ID = _Building_ID ORDER BY Period DESC LIMIT 1;
END//
DELIMITER ;
CREATE PROCEDURE PayExpense(_ID int, _AddAmount double, _PaymentDate datetime)
    UPDATE Expense SET PaidAmount = ifnull(PaidAmount, 0) + _AddAmount, PaymentDate = _PaymentDate WHERE ID = _ID;
CREATE PROCEDURE PayLoan(_ID int, _AddAmount double, _PaymentDate datetime, _Source_ID int)
    INSERT INTO LoanCash (Loan_ID, Debit, Credit, Date, Source_ID) VALUES (_ID, 0, _AddAmount, _PaymentDate, _Source_ID);

CREATE FUNCTION GetSysdate() RETURNS datetime RETURN now();
-- One row per ApartmentCash entry: NewExpFlag marks an entry of the month before the building's active period.
CREATE VIEW vMonthlyDuties_AC_v2 AS
SELECT A.ID, A.ClientNumber, AC.Fund, AC.Name, AC.Debit - AC.Credit Amount, P.Period,
    AC.Date >= P.Period - INTERVAL 1 MONTH AND AC.Date < P.Period NewExpFlag
FROM ApartmentCash AC
JOIN Apartment A ON A.ID = AC.Apartment_ID
JOIN Periods P ON P.Building_ID = A.Building_ID AND P.Active;
