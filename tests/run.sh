#!/bin/bash
# The one test command: installs what is missing (Mono to run the net48 tests, MariaDB for the
# database stand-in, curl for the start script), starts the stand-ins, runs the tests and stops
# what it started.
set -e -o pipefail
TOP="$(cd "$(dirname "$0")/.." && pwd)"

missing=""
command -v mono >/dev/null 2>&1 || missing="$missing mono-complete"
command -v mariadbd >/dev/null 2>&1 || [ -x /usr/sbin/mariadbd ] || missing="$missing mariadb-server"
command -v curl >/dev/null 2>&1 || missing="$missing curl"
[ -e /usr/lib/x86_64-linux-gnu/libsqlite3.so.0 ] || missing="$missing libsqlite3-0"
if [ -n "$missing" ]; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $missing >/dev/null
fi

LOG="$(mktemp)"
bash "$TOP/stubs/start.sh"
trap 'bash "$TOP/stubs/stop.sh"; rm -f "$LOG"' EXIT
dotnet test "$TOP/tests/W.Client.Tests/W.Client.Tests.csproj" -nologo | tee "$LOG"
# The closing line in the plain form: "N passed, N failed".
grep -oP 'Failed: +\K[0-9]+|Passed: +\K[0-9]+' "$LOG" | paste -sd' ' | awk '{print $2 " passed, " $1 " failed"}'
