#!/usr/bin/env bash
# Installs MariaDB when it is missing, starts it when it is not running and creates the
# login that the connection string uses. Safe to run twice. Run as root.
set -euo pipefail

DB_USER="${VALNEREL_DB_USER:-valnerel}"
DB_PASSWORD="${VALNEREL_DB_PASSWORD:-valnerel}"
LOG="${VALNEREL_DB_LOG:-/var/log/valnerel-mariadb.log}"

if ! command -v mariadbd >/dev/null 2>&1 && [ ! -x /usr/sbin/mariadbd ]; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y mariadb-server
fi

if ! mariadb-admin ping >/dev/null 2>&1; then
    mkdir -p /run/mysqld
    chown mysql:mysql /run/mysqld
    setsid nohup /usr/sbin/mariadbd --user=mysql >>"$LOG" 2>&1 < /dev/null &
    for _ in $(seq 1 60); do
        mariadb-admin ping >/dev/null 2>&1 && break
        sleep 1
    done
    mariadb-admin ping >/dev/null 2>&1 || { echo "MariaDB did not start; see $LOG" >&2; exit 1; }
fi

mariadb -u root <<SQL
CREATE USER IF NOT EXISTS '${DB_USER}'@'localhost' IDENTIFIED BY '${DB_PASSWORD}';
GRANT ALL ON *.* TO '${DB_USER}'@'localhost';
FLUSH PRIVILEGES;
SQL
echo "MariaDB is running; login '${DB_USER}' is ready."
