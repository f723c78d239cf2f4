-- wd_data: Watchdog database schema for MariaDB 10.11 (re-runnable; reloading gives a clean database)

SET NAMES utf8mb4;
CREATE DATABASE IF NOT EXISTS wd_data CHARACTER SET utf8mb4 COLLATE utf8mb4_general_ci;
USE wd_data;

DROP PROCEDURE IF EXISTS vw_Host_c;
DROP PROCEDURE IF EXISTS vw_Host_u;
DROP PROCEDURE IF EXISTS vw_Host_d;
DROP PROCEDURE IF EXISTS vw_TestpointOption_u;
DROP PROCEDURE IF EXISTS vw_EmailNotifySettings_u;
DROP PROCEDURE IF EXISTS vw_DesktopNotifySettings_u;
DROP PROCEDURE IF EXISTS vw_HA_c;
DROP PROCEDURE IF EXISTS vw_HA_u;
DROP PROCEDURE IF EXISTS vw_HA_d;
DROP PROCEDURE IF EXISTS vw_Testpoint_findID;
DROP PROCEDURE IF EXISTS vw_Testpoint_c;
DROP PROCEDURE IF EXISTS vw_TestpointEvent_c;
DROP PROCEDURE IF EXISTS vw_SchemaVersion_c;

DROP VIEW IF EXISTS vw_Host;
DROP VIEW IF EXISTS vw_Testpoint;
DROP VIEW IF EXISTS vw_TestpointOption;
DROP VIEW IF EXISTS vw_EmailNotifySettings;
DROP VIEW IF EXISTS vw_DesktopNotifySettings;
DROP VIEW IF EXISTS vw_HA;
DROP VIEW IF EXISTS vw_TestpointEvent;

DROP TABLE IF EXISTS TestpointEvent;
DROP TABLE IF EXISTS Testpoint;
DROP TABLE IF EXISTS Host;
DROP TABLE IF EXISTS HostType;
DROP TABLE IF EXISTS TestpointClass;
DROP TABLE IF EXISTS TestpointState;
DROP TABLE IF EXISTS TestpointOption;
DROP TABLE IF EXISTS EmailNotifySettings;
DROP TABLE IF EXISTS DesktopNotifySettings;
DROP TABLE IF EXISTS HA;
DROP TABLE IF EXISTS SchemaVersion;

CREATE TABLE HostType (
    Value INT NOT NULL PRIMARY KEY,
    Name VARCHAR(50),
    FriendlyName VARCHAR(50),
    Enabled BOOL NOT NULL DEFAULT TRUE
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE TestpointClass (
    Value INT NOT NULL PRIMARY KEY,
    Name VARCHAR(50)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE TestpointState (
    Value INT NOT NULL PRIMARY KEY,
    Name VARCHAR(50)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE Host (
    HostID INT NOT NULL PRIMARY KEY,
    Address VARCHAR(128),
    FriendlyName VARCHAR(50),
    HostType INT,
    SqlAuthName VARCHAR(50),
    SqlAuthPwd VARCHAR(50),
    KEY IX_Host_Address (Address)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE Testpoint (
    TestpointID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    HostID INT,
    Class INT,
    Instance INT,
    CONSTRAINT FK_Testpoint_Host FOREIGN KEY (HostID) REFERENCES Host (HostID) ON DELETE CASCADE
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE TestpointEvent (
    EventID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    TestpointID INT,
    NewState INT,
    OldState INT,
    Message VARCHAR(255),
    UpdatedZ DATETIME,
    Value DOUBLE NULL,
    KEY IX_TestpointEvent_UpdatedZ (UpdatedZ),
    CONSTRAINT FK_TestpointEvent_Testpoint FOREIGN KEY (TestpointID) REFERENCES Testpoint (TestpointID) ON DELETE CASCADE
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE TestpointOption (
    TestpointOptionID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    HostID INT NULL,
    TestpointClassID INT,
    TestFreqSeconds INT,
    WarningStateThreshold INT,
    FailedStateThreshold INT,
    HAstateThreshold INT
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE EmailNotifySettings (
    EmailNotifySettingsID INT NOT NULL PRIMARY KEY,
    Enabled BOOL NOT NULL DEFAULT FALSE,
    Recipient VARCHAR(255),
    ServerAddress VARCHAR(255),
    Port INT,
    SenderAddress VARCHAR(50)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE DesktopNotifySettings (
    DesktopNotifySettingsID INT NOT NULL PRIMARY KEY,
    SlideshowEnable BOOL NOT NULL DEFAULT FALSE,
    PopupEnable BOOL NOT NULL DEFAULT FALSE,
    BeepEnable BOOL NOT NULL DEFAULT FALSE,
    SuppressUntil DATETIME
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE HA (
    HAID INT NOT NULL PRIMARY KEY,
    Backup VARCHAR(128),
    Node VARCHAR(128),
    TaskID VARCHAR(32),
    State TINYINT
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE SchemaVersion (
    SchemaChangeID INT NOT NULL PRIMARY KEY,
    Description VARCHAR(255),
    UpdatedZ DATETIME
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

INSERT INTO HostType (Value, Name, FriendlyName, Enabled) VALUES
    (1, 'r3000', 'R3000', TRUE),
    (4, 'r3000_ir', 'R3000 IR', TRUE),
    (5, 'r3000_mob', 'R3000 MOB', TRUE),
    (6, 'r3000_pba', 'ProxyBlocker', TRUE),
    (100, 'er', 'ER', TRUE),
    (200, 'tar', 'TAR', TRUE),
    (301, 'sr', 'SR', TRUE),
    (302, 'tt', 'TT', TRUE);

INSERT INTO TestpointClass (Value, Name) VALUES
    (100, 'IP_Ping'),
    (101, 'TCP_Connect'),
    (102, 'HTTP_Block'),
    (103, 'SQL_ER_LastLogTime'),
    (104, 'SQL_ER_DB_DiskUsed'),
    (105, 'SQL_ER_PassedSites'),
    (106, 'SQL_TAR_DBStatus'),
    (107, 'ProxyBlocker_HTTP_Block'),
    (108, 'CMC');

INSERT INTO TestpointState (Value, Name) VALUES
    (-2, 'Failed'),
    (-1, 'Warning'),
    (0, 'Invalid'),
    (1, 'Unknown'),
    (2, 'OK'),
    (3, 'HA');

INSERT INTO TestpointOption (HostID, TestpointClassID, TestFreqSeconds, WarningStateThreshold, FailedStateThreshold, HAstateThreshold)
    SELECT NULL, Value, 30, 2, 3, 3 FROM TestpointClass ORDER BY Value;

INSERT INTO EmailNotifySettings (EmailNotifySettingsID, Enabled, Recipient, ServerAddress, Port, SenderAddress) VALUES
    (1, FALSE, 'admin@localhost', '127.0.0.1', 25, 'watchdog@localhost');

INSERT INTO DesktopNotifySettings (DesktopNotifySettingsID, SlideshowEnable, PopupEnable, BeepEnable, SuppressUntil) VALUES
    (1, FALSE, FALSE, FALSE, '2000-01-01 00:00:00');

INSERT INTO SchemaVersion (SchemaChangeID, Description, UpdatedZ) VALUES
    (2, 'Added DesktopNotifySettings.SuppressUntil', UTC_TIMESTAMP()),
    (3, 'Added TestpointEvent.Value', UTC_TIMESTAMP()),
    (4, 'Added TestpointClass rows for ER SQL testpoints', UTC_TIMESTAMP()),
    (5, 'Added TestpointEvent.value support to vw_TestpointEvent*', UTC_TIMESTAMP()),
    (6, 'Added SqlAuthName and SqlAuthPwd to Host table and associated views/procs', UTC_TIMESTAMP()),
    (7, 'Set default SqlAuthName and SqlAuthPwd for Host records', UTC_TIMESTAMP()),
    (8, 'Zap damaged record ID for the email notify settings', UTC_TIMESTAMP()),
    (9, 'Added TestpointClass rows for TAR SQL testpoints', UTC_TIMESTAMP()),
    (10, 'Added new Host Type for PBA Appliance', UTC_TIMESTAMP()),
    (11, 'Use HostType ''R3000'' represent all R3000 models, this will delete all previous records', UTC_TIMESTAMP()),
    (12, 'Rename appliance name R3000 PBA with ProxyBlocker', UTC_TIMESTAMP()),
    (13, 'Added HA table, Testpoint State row, and Testpoint Option row', UTC_TIMESTAMP()),
    (14, 'Added new Host Type SR and TT', UTC_TIMESTAMP()),
    (15, 'Modified Event History to filter out Unknow->OK state change.', UTC_TIMESTAMP());

CREATE VIEW vw_Host AS
    SELECT Host.HostID, Host.FriendlyName, Host.Address, Host.HostType,
           HostType.Name AS TypeName, HostType.Value AS TypeValue,
           Host.SqlAuthName, Host.SqlAuthPwd
    FROM HostType INNER JOIN Host ON HostType.Value = Host.HostType;

CREATE VIEW vw_Testpoint AS
    SELECT Testpoint.TestpointID, Testpoint.HostID, Testpoint.Class, Testpoint.Instance
    FROM Testpoint;

CREATE VIEW vw_TestpointOption AS
    SELECT TestpointOption.TestpointOptionID, TestpointOption.HostID, TestpointOption.TestpointClassID,
           TestpointOption.TestFreqSeconds, TestpointOption.WarningStateThreshold,
           TestpointOption.FailedStateThreshold, TestpointOption.HAstateThreshold
    FROM TestpointOption;

CREATE VIEW vw_EmailNotifySettings AS
    SELECT EmailNotifySettings.EmailNotifySettingsID, EmailNotifySettings.Enabled, EmailNotifySettings.Recipient,
           EmailNotifySettings.ServerAddress, EmailNotifySettings.Port, EmailNotifySettings.SenderAddress
    FROM EmailNotifySettings;

CREATE VIEW vw_DesktopNotifySettings AS
    SELECT DesktopNotifySettings.DesktopNotifySettingsID, DesktopNotifySettings.SlideshowEnable,
           DesktopNotifySettings.PopupEnable, DesktopNotifySettings.BeepEnable, DesktopNotifySettings.SuppressUntil
    FROM DesktopNotifySettings;

CREATE VIEW vw_HA AS
    SELECT HA.HAID, HA.Backup, HA.Node, HA.TaskID, HA.State
    FROM HA;

CREATE VIEW vw_TestpointEvent AS
    SELECT Testpoint.TestpointID, Testpoint.HostID, Host.Address AS HostAddr, Testpoint.Class, Testpoint.Instance,
           TestpointEvent.EventID, TestpointEvent.NewState, TestpointEvent.OldState, TestpointEvent.Message,
           TestpointEvent.UpdatedZ, TestpointEvent.Value
    FROM (Host INNER JOIN Testpoint ON Host.HostID = Testpoint.HostID)
         INNER JOIN TestpointEvent ON Testpoint.TestpointID = TestpointEvent.TestpointID
    ORDER BY TestpointEvent.UpdatedZ DESC, TestpointEvent.EventID DESC;

DELIMITER $$

CREATE PROCEDURE vw_Host_c(x_HostID INT, x_Address VARCHAR(128), x_FriendlyName VARCHAR(50), x_HostType INT,
                           x_SqlAuthName VARCHAR(50), x_SqlAuthPwd VARCHAR(50))
BEGIN
    INSERT INTO Host (HostID, Address, FriendlyName, HostType, SqlAuthName, SqlAuthPwd)
    VALUES (x_HostID, x_Address, x_FriendlyName, x_HostType, x_SqlAuthName, x_SqlAuthPwd);
END$$

CREATE PROCEDURE vw_Host_u(x_HostID INT, x_Address VARCHAR(128), x_FriendlyName VARCHAR(50), x_HostType INT,
                           x_SqlAuthName VARCHAR(50), x_SqlAuthPwd VARCHAR(50))
BEGIN
    UPDATE Host
    SET Address = x_Address, FriendlyName = x_FriendlyName, HostType = x_HostType,
        SqlAuthName = x_SqlAuthName, SqlAuthPwd = x_SqlAuthPwd
    WHERE HostID = x_HostID;
END$$

CREATE PROCEDURE vw_Host_d(x_HostID INT)
BEGIN
    DELETE FROM Host WHERE HostID = x_HostID;
END$$

CREATE PROCEDURE vw_TestpointOption_u(x_TestpointOptionID INT, x_TestFreqSeconds INT, x_WarningStateThreshold INT,
                                      x_FailedStateThreshold INT, x_HAstateThreshold INT)
BEGIN
    UPDATE TestpointOption
    SET HostID = NULL, TestFreqSeconds = x_TestFreqSeconds, WarningStateThreshold = x_WarningStateThreshold,
        FailedStateThreshold = x_FailedStateThreshold, HAstateThreshold = x_HAstateThreshold
    WHERE TestpointOptionID = x_TestpointOptionID;
END$$

CREATE PROCEDURE vw_EmailNotifySettings_u(x_Enabled BOOL, x_Recipient VARCHAR(255), x_ServerAddress VARCHAR(255),
                                          x_Port INT, x_SenderAddress VARCHAR(50))
BEGIN
    UPDATE EmailNotifySettings
    SET Enabled = x_Enabled, Recipient = x_Recipient, ServerAddress = x_ServerAddress,
        Port = x_Port, SenderAddress = x_SenderAddress
    WHERE EmailNotifySettingsID = 1;
END$$

CREATE PROCEDURE vw_DesktopNotifySettings_u(x_SlideshowEnable BOOL, x_PopupEnable BOOL, x_BeepEnable BOOL)
BEGIN
    UPDATE DesktopNotifySettings
    SET SlideshowEnable = x_SlideshowEnable, PopupEnable = x_PopupEnable, BeepEnable = x_BeepEnable
    WHERE DesktopNotifySettingsID = 1;
END$$

CREATE PROCEDURE vw_HA_c(x_Backup VARCHAR(128), x_Node VARCHAR(128), x_TaskID VARCHAR(32), x_State TINYINT)
BEGIN
    -- the key the client expects: one more than the highest (HAs.Add)
    INSERT INTO HA (HAID, Backup, Node, TaskID, State)
        SELECT COALESCE(MAX(HAID), 0) + 1, x_Backup, x_Node, x_TaskID, x_State FROM HA;
END$$

CREATE PROCEDURE vw_HA_u(x_Backup VARCHAR(128), x_Node VARCHAR(128), x_TaskID VARCHAR(32), x_State TINYINT)
BEGIN
    UPDATE HA SET TaskID = x_TaskID, State = x_State WHERE Backup = x_Backup AND Node = x_Node;
END$$

CREATE PROCEDURE vw_HA_d(x_HAID INT)
BEGIN
    DELETE FROM HA WHERE HAID = x_HAID;
END$$

CREATE PROCEDURE vw_Testpoint_findID(x_Address VARCHAR(128), x_Class INT, x_Instance INT)
BEGIN
    SELECT T.TestpointID
    FROM Host AS H INNER JOIN Testpoint AS T ON H.HostID = T.HostID
    WHERE H.Address = x_Address AND T.Class = x_Class AND T.Instance = x_Instance;
END$$

CREATE PROCEDURE vw_Testpoint_c(x_Address VARCHAR(128), x_Class INT, x_Instance INT)
BEGIN
    INSERT INTO Testpoint (HostID, Class, Instance)
    SELECT H.HostID, x_Class, x_Instance FROM Host AS H WHERE H.Address = x_Address;
END$$

CREATE PROCEDURE vw_TestpointEvent_c(x_hostAddr VARCHAR(128), x_tpClass INT, x_tpInstance INT, x_newState INT,
                                     x_oldState INT, x_Message VARCHAR(255), x_timestamp_Z DOUBLE, x_value DOUBLE)
BEGIN
    INSERT INTO TestpointEvent (TestpointID, NewState, OldState, Message, UpdatedZ, Value)
    SELECT T.TestpointID, x_newState, x_oldState, x_Message,
           TIMESTAMPADD(MICROSECOND, ROUND(x_timestamp_Z * 86400000000), '1899-12-30 00:00:00'), x_value
    FROM Host AS H INNER JOIN Testpoint AS T ON H.HostID = T.HostID
    WHERE H.Address = x_hostAddr AND T.Class = x_tpClass AND T.Instance = x_tpInstance;
END$$

CREATE PROCEDURE vw_SchemaVersion_c(x_SchemaChangeID INT, x_Description VARCHAR(255))
BEGIN
    INSERT INTO SchemaVersion (SchemaChangeID, Description, UpdatedZ)
    VALUES (x_SchemaChangeID, x_Description, UTC_TIMESTAMP());
END$$

DELIMITER ;
