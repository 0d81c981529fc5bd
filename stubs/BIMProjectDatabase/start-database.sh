#!/bin/sh
# Stand-in for the BIMProject SQL Server database: starts the local MariaDB when it isn't running and
# loads schema.sql and sample-data.sql as root over the local socket. Idempotent; exits non-zero on failure.
set -e
DIR=$(cd "$(dirname "$0")" && pwd)
SOCKET=/run/mysqld/mysqld.sock

ping() { mariadb-admin --protocol=socket --socket="$SOCKET" -uroot ping >/dev/null 2>&1; }

if ! ping; then
    [ -d /var/lib/mysql/mysql ] || mariadb-install-db --user=mysql >/dev/null
    mkdir -p /run/mysqld
    chown mysql:mysql /run/mysqld
    setsid mysqld_safe </dev/null >/dev/null 2>&1 &
    i=0
    until ping; do
        i=$((i + 1))
        if [ "$i" -gt 60 ]; then
            echo "start-database.sh: MariaDB did not start" >&2
            exit 1
        fi
        sleep 0.5
    done
fi

mariadb --protocol=socket --socket="$SOCKET" -uroot < "$DIR/schema.sql"
mariadb --protocol=socket --socket="$SOCKET" -uroot < "$DIR/sample-data.sql"
