CREATE DATABASE IF NOT EXISTS odin;
CREATE OR REPLACE USER odin@localhost IDENTIFIED BY 'odin';
GRANT ALL ON odin.* TO odin@localhost;
USE odin;
CREATE OR REPLACE TABLE Users (UserID TEXT, GroupID TEXT, UserName TEXT, EmailID TEXT, TokenID TEXT, ODINPassword BLOB);
CREATE OR REPLACE TABLE MailSettings (SmtpServer TEXT, FromAddress TEXT);
INSERT INTO MailSettings VALUES ('localhost', 'odin@localhost');
CREATE OR REPLACE PROCEDURE stp_GetSessionId(u TEXT, g TEXT, t INT)
  SELECT TokenID FROM Users WHERE UserID = u AND GroupID = g;
CREATE OR REPLACE PROCEDURE stp_GetUserODINPassword(u TEXT, g TEXT)
  SELECT ODINPassword FROM Users WHERE UserID = u AND GroupID = g;
CREATE OR REPLACE PROCEDURE stp_GetUserDetails(u TEXT, g TEXT)
  SELECT UserName, EmailID FROM Users WHERE UserID = u AND GroupID = g;
CREATE OR REPLACE PROCEDURE stp_GetMailSettings() SELECT * FROM MailSettings;
