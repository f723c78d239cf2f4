#!/bin/bash
# Starts MariaDB if it is not running, loads the watchdog schema (a clean database), the
# program's account, and the stand-in reporting data of the appliances.
set -e
cd "$(dirname "$0")"
if ! mysqladmin ping --silent >/dev/null 2>&1; then
  service mariadb start >/dev/null 2>&1 || { (mysqld_safe >/dev/null 2>&1 &); }
  for i in $(seq 1 30); do mysqladmin ping --silent >/dev/null 2>&1 && break; sleep 1; done
fi
mysql < LibWatchdog/sql/wd_data.sql
mysql -e "CREATE USER IF NOT EXISTS 'wdservice'@'%' IDENTIFIED BY 'wdservice';
          GRANT ALL ON wd_data.* TO 'wdservice'@'%';"
for f in stubs/*.sql; do [ -e "$f" ] && mysql < "$f"; done
# the tests shadow the reporting tables with temporary ones of their own
mysql -e "GRANT SELECT, CREATE TEMPORARY TABLES ON logdb.* TO 'wdservice'@'%';
          GRANT SELECT, CREATE TEMPORARY TABLES ON tar.* TO 'wdservice'@'%'; FLUSH PRIVILEGES;"
exit 0
