#!/bin/bash
# Starts the stand-ins for what the program talks to on the company's network: the MariaDB
# stand-in database (db/start.sh, 127.0.0.1:3307) and the stand-in backend server (Server,
# 127.0.0.1:${WCLIENT_SERVER_PORT:-8085}), then waits until both answer. Idempotent and quiet on
# success; stop.sh stops both.
set -e
DIR="$(cd "$(dirname "$0")" && pwd)"
PORT="${WCLIENT_SERVER_PORT:-8085}"
RUN="$DIR/Server/run"
PIDFILE="$RUN/server.pid"

server_answers()
{
    curl -s -m 5 -X POST -H 'Content-Type: application/json' \
        -d '{"sql":"select 1 from dual","params":[]}' "http://127.0.0.1:$PORT/query" 2>/dev/null \
        | grep -q '"status":"success"'
}

"$DIR/db/start.sh" >/dev/null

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
