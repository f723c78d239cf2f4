-- Stand-in for the appliances' MySQL reporting databases: the tables the service's SQL testers
-- read (logdb for the ER reporting server, tar for the TAR reporting server), a healthy set of rows,
-- and the account the service connects with. Loaded into the local MariaDB by db-setup.sh.
CREATE DATABASE IF NOT EXISTS logdb;
CREATE DATABASE IF NOT EXISTS tar;
DROP TABLE IF EXISTS logdb.infolog_history, logdb.expiration_status, logdb.Categories_Yesterday, logdb.categories, tar.status;
CREATE TABLE logdb.infolog_history (id INT AUTO_INCREMENT PRIMARY KEY, dblogloader_endtime DATETIME);
CREATE TABLE logdb.expiration_status (free_data_space BIGINT);
CREATE TABLE logdb.categories (idx INT PRIMARY KEY, name VARCHAR(64));
CREATE TABLE logdb.Categories_Yesterday (DisplayID INT, HitCount INT);
CREATE TABLE tar.status (name VARCHAR(64), value VARCHAR(64));
INSERT INTO logdb.infolog_history (dblogloader_endtime) VALUES (NOW() - INTERVAL 1 DAY), (NOW() - INTERVAL 10 MINUTE);
INSERT INTO logdb.expiration_status VALUES (52428800);
INSERT INTO logdb.categories VALUES (1, 'PASSED'), (2, 'BLOCKED');
INSERT INTO logdb.Categories_Yesterday VALUES (1, 250), (2, 750);
INSERT INTO tar.status VALUES ('database', 'online');
CREATE USER IF NOT EXISTS 'watchdog'@'%' IDENTIFIED BY '<password>';
GRANT SELECT ON logdb.* TO 'watchdog'@'%';
GRANT SELECT ON tar.* TO 'watchdog'@'%';
FLUSH PRIVILEGES;
