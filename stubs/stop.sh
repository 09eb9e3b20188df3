#!/bin/bash
# Stops what start.sh started: the stand-in backend server, the SQL Server stand-in and the
# MariaDB stand-in database, each by its pid file. Quiet when there is nothing to stop.
DIR="$(cd "$(dirname "$0")" && pwd)"

stop_pid()
{
    local pidfile="$1"
    [ -f "$pidfile" ] || return 0
    local pid
    pid="$(cat "$pidfile")"
    if [ -n "$pid" ] && kill -0 "$pid" 2>/dev/null; then
        kill "$pid"
        for i in $(seq 1 60); do
            kill -0 "$pid" 2>/dev/null || break
            sleep 0.5
        done
        if kill -0 "$pid" 2>/dev/null; then
            kill -9 "$pid" 2>/dev/null || true
        fi
    fi
    rm -f "$pidfile"
}

stop_pid "$DIR/Server/run/server.pid"
stop_pid "$DIR/SqlServer/run/sqlserver.pid"
stop_pid "$DIR/db/data/mariadbd.pid"
exit 0
