#!/bin/sh
# Starts a private MariaDB on 127.0.0.1:3306 (data in $DB_DIR), loads sql/agent_admincenter.sql and
# lets root@127.0.0.1 in with both passwords that the code names.
set -e
DB_DIR=${DB_DIR:-/tmp/waitingexe-mariadb}
SQL=$(dirname "$0")
running() { mariadb-admin --socket="$DB_DIR/sock" -uroot ping >/dev/null 2>&1; }
if ! running; then
    [ -d "$DB_DIR/mysql" ] || mariadb-install-db --user=root --datadir="$DB_DIR" --auth-root-authentication-method=normal >/dev/null
    mariadbd --user=root --datadir="$DB_DIR" --socket="$DB_DIR/sock" --port=3306 --bind-address=127.0.0.1 --skip-name-resolve >"$DB_DIR/log" 2>&1 &
    for i in $(seq 60); do running && break; sleep 0.5; done
fi
mariadb --socket="$DB_DIR/sock" -uroot <"$SQL/agent_admincenter.sql"
mariadb --socket="$DB_DIR/sock" -uroot -e "CREATE USER IF NOT EXISTS root@'127.0.0.1';
ALTER USER root@'127.0.0.1' IDENTIFIED VIA mysql_native_password USING PASSWORD('DB_PASSWORD') OR mysql_native_password USING PASSWORD('YOUR_DB_PASSWORD');
GRANT ALL ON *.* TO root@'127.0.0.1' WITH GRANT OPTION;"
