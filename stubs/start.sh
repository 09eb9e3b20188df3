#!/bin/bash
# Starts the stand-ins for what the program talks to on the company's network: the MariaDB
# stand-in database (db/start.sh, 127.0.0.1:3307), the stand-in backend server (Server,
# 127.0.0.1:${WCLIENT_SERVER_PORT:-8085}) and the Kingdee SQL Server stand-in (SqlServer,
# 127.0.0.1:${WCLIENT_SQLSERVER_PORT:-14330}), then waits until each answers. Idempotent and quiet
# on success; stop.sh stops them.
set -e
DIR="$(cd "$(dirname "$0")" && pwd)"
PORT="${WCLIENT_SERVER_PORT:-8085}"
RUN="$DIR/Server/run"
PIDFILE="$RUN/server.pid"
SQLPORT="${WCLIENT_SQLSERVER_PORT:-14330}"
SQLRUN="$DIR/SqlServer/run"
SQLPIDFILE="$SQLRUN/sqlserver.pid"

server_answers()
{
    curl -s -m 5 -X POST -H 'Content-Type: application/json' \
        -d '{"sql":"select 1 from dual","params":[]}' "http://127.0.0.1:$PORT/query" 2>/dev/null \
        | grep -q '"status":"success"'
}

sqlserver_answers()
{
    (exec 3<>"/dev/tcp/127.0.0.1/$SQLPORT") 2>/dev/null
}

"$DIR/db/start.sh" >/dev/null

if ! sqlserver_answers; then
    mkdir -p "$SQLRUN"
    dotnet build "$DIR/SqlServer/SqlServer.csproj" -c Release -nologo -v q >"$SQLRUN/build.log" 2>&1 || {
        cat "$SQLRUN/build.log" >&2
        exit 1
    }
    setsid nohup dotnet "$DIR/SqlServer/bin/Release/net10.0/SqlServer.dll" "$SQLPORT" \
        </dev/null >"$SQLRUN/sqlserver.log" 2>&1 &
    echo $! >"$SQLPIDFILE"
    for i in $(seq 1 60); do
        if sqlserver_answers || ! kill -0 "$(cat "$SQLPIDFILE")" 2>/dev/null; then
            break
        fi
        sleep 0.5
    done
    if ! sqlserver_answers; then
        echo "start.sh: the SQL Server stand-in did not answer on port $SQLPORT; see $SQLRUN/sqlserver.log" >&2
        tail -20 "$SQLRUN/sqlserver.log" >&2 || true
        exit 1
    fi
fi

if server_answers; then
    exit 0
fi

mkdir -p "$RUN"
if [ -f "$PIDFILE" ] && kill -0 "$(cat "$PIDFILE")" 2>/dev/null; then
    kill "$(cat "$PIDFILE")" 2>/dev/null || true
    sleep 1
fi
dotnet build "$DIR/Server/Server.csproj" -c Release -nologo -v q >"$RUN/build.log" 2>&1 || {
    cat "$RUN/build.log" >&2
    exit 1
}
setsid nohup dotnet "$DIR/Server/bin/Release/net10.0/Server.dll" "$PORT" \
    </dev/null >"$RUN/server.log" 2>&1 &
echo $! >"$PIDFILE"

for i in $(seq 1 60); do
    if server_answers; then
        exit 0
    fi
    if ! kill -0 "$(cat "$PIDFILE")" 2>/dev/null; then
        break
    fi
    sleep 0.5
done
echo "start.sh: the stand-in server did not answer on port $PORT; see $RUN/server.log" >&2
tail -20 "$RUN/server.log" >&2 || true
exit 1
