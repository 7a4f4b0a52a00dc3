-- The schema that the database jobs need: the catalog and login of SOLMEZA_GameLogicServer.DBConnect,
-- and the stored procedures it calls (SPTestExecute, SPTestQuery). Apply as root: mysql -uroot < db/schema.sql
CREATE DATABASE IF NOT EXISTS CalbeviaPrivilegeDB;
CREATE USER IF NOT EXISTS 'sa'@'localhost' IDENTIFIED BY '<DB_PASSWORD>';
CREATE USER IF NOT EXISTS 'sa'@'127.0.0.1' IDENTIFIED BY '<DB_PASSWORD>';
GRANT ALL ON CalbeviaPrivilegeDB.* TO 'sa'@'localhost';
GRANT ALL ON CalbeviaPrivilegeDB.* TO 'sa'@'127.0.0.1';
USE CalbeviaPrivilegeDB;

CREATE TABLE IF NOT EXISTS TestItems (
  ItemID INT PRIMARY KEY,
  Owner VARCHAR(50) NOT NULL,
  Name VARCHAR(50) NOT NULL,
  Price INT NOT NULL
);
INSERT IGNORE INTO TestItems VALUES (1, 'abcdefg', 'Gloves', 300), (2, 'abcdefg', 'Shoes', 1200), (3, 'other', 'Belt', 100);

DROP PROCEDURE IF EXISTS SPTestExecute;
DROP PROCEDURE IF EXISTS SPTestQuery;
DELIMITER //
-- An int and a string in; their double and their trimmed, bracketed form out.
CREATE PROCEDURE SPTestExecute(IN pNumber INT, IN pText VARCHAR(50), OUT pDouble INT, OUT pTrimmed VARCHAR(52))
BEGIN
  SET pDouble = pNumber * 2;
  SET pTrimmed = CONCAT('[', TRIM(pText), ']');
END //
-- An int and a string in; the owner's items up to that price.
CREATE PROCEDURE SPTestQuery(IN pMaxPrice INT, IN pOwner VARCHAR(50))
BEGIN
  SELECT ItemID, Name, Price FROM TestItems WHERE Owner = TRIM(pOwner) AND Price <= pMaxPrice ORDER BY ItemID;
END //
DELIMITER ;
