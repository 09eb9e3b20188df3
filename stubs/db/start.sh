#!/bin/bash
# Stand-in for the company's Oracle databases: starts a local MariaDB (run in Oracle mode by
# the Oracle.ManagedDataAccess stand-in) on 127.0.0.1:3307 and loads schema.sql.
# Idempotent: a server that already answers is left running and only the schema is reloaded.
set -e
DIR="$(cd "$(dirname "$0")" && pwd)"
DATA="$DIR/data"
SOCK="$DATA/mysqld.sock"
PIDFILE="$DATA/mariadbd.pid"
PORT=3307

answers()
{
    mariadb-admin --no-defaults --socket="$SOCK" -uroot ping >/dev/null 2>&1
}

for tool in mariadbd mariadb-install-db mariadb mariadb-admin; do
    if ! command -v "$tool" >/dev/null 2>&1 && [ ! -x "/usr/sbin/$tool" ]; then
        echo "db/start.sh: $tool not found (apt-get install mariadb-server)" >&2
        exit 1
    fi
done
export PATH="$PATH:/usr/sbin"

if ! answers; then
    if [ ! -d "$DATA/mysql" ]; then
        mkdir -p "$DATA"
        mariadb-install-db --no-defaults --user=root --datadir="$DATA" \
            --auth-root-authentication-method=normal --skip-test-db \
            --lower-case-table-names=1 >"$DATA/install.log" 2>&1 || {
            cat "$DATA/install.log" >&2
            exit 1
        }
    fi
    setsid nohup mariadbd --no-defaults --user=root --datadir="$DATA" \
        --bind-address=127.0.0.1 --port=$PORT --socket="$SOCK" --pid-file="$PIDFILE" \
        --lower-case-table-names=1 --skip-name-resolve \
        --character-set-server=utf8mb4 --collation-server=utf8mb4_general_ci \
        --log-error="$DATA/error.log" </dev/null >/dev/null 2>&1 &
    for i in $(seq 1 60); do
        if answers; then
            break
        fi
        sleep 0.5
    done
    if ! answers; then
        echo "db/start.sh: MariaDB did not start; see $DATA/error.log" >&2
        tail -20 "$DATA/error.log" >&2 || true
        exit 1
    fi
fi

# root with an empty password over TCP from 127.0.0.1 (the server skips name resolution).
mariadb --no-defaults --socket="$SOCK" -uroot -e "
CREATE USER IF NOT EXISTS 'root'@'127.0.0.1' IDENTIFIED BY '';
GRANT ALL PRIVILEGES ON *.* TO 'root'@'127.0.0.1' WITH GRANT OPTION;"
mariadb --no-defaults --socket="$SOCK" -uroot <"$DIR/schema.sql"
