#!/usr/bin/env bash
# Start: builds the stand-in server and the app's head, starts the server on a free 127.0.0.1 port,
# runs the app pointed at it (text-screen commands on stdin), and stops the server when the app ends.
# Usage: ./run.sh [--reset]   (--reset: the server starts again from stubs/Server/data.json and the app's data folder is emptied)
set -euo pipefail
cd "$(dirname "$0")"
command -v dotnet >/dev/null || { echo "the .NET SDK is required"; exit 1; }
RUN="${ZALMEDEX_RUN:-${TMPDIR:-/tmp}/zalmedex-run}"
DATA="${ZALMEDEX_DATA:-$RUN/data}"
RESET=""
if [ "${1:-}" = "--reset" ]; then RESET="--reset"; rm -rf "$DATA"; fi

dotnet build stubs/Server/Server.csproj --artifacts-path "$RUN/server" -v q -nologo >&2
dotnet build src/ZalmeDex.Console/ZalmeDex.Console.csproj --artifacts-path "$RUN/app" -v q -nologo >&2

free_port() {
    local p
    for _ in $(seq 1 100); do
        p=$((20000 + RANDOM % 40000))
        if ! (exec 3<>"/dev/tcp/127.0.0.1/$p") 2>/dev/null; then echo "$p"; return; fi
    done
    return 1
}
PORT=$(free_port)
URL="http://127.0.0.1:$PORT"

dotnet "$RUN/server/bin/Server/debug/Server.dll" --urls "$URL" --state "$RUN/state" $RESET >"$RUN/server.log" 2>&1 &
SERVER=$!
trap 'kill "$SERVER" 2>/dev/null || true; wait "$SERVER" 2>/dev/null || true' EXIT
for _ in $(seq 1 150); do
    (exec 3<>"/dev/tcp/127.0.0.1/$PORT") 2>/dev/null && break
    kill -0 "$SERVER" 2>/dev/null || { cat "$RUN/server.log" >&2; exit 1; }
    sleep 0.2
done
echo "server: $URL (log $RUN/server.log), app data: $DATA" >&2
# The log pages keep downloaded and attached files where the Android app does, under /storage/emulated/0/JalteLor_2_0.
ATTACH=/storage/emulated/0
[ -w "$ATTACH/JalteLor_2_0" ] || { [ ! -e "$ATTACH/JalteLor_2_0" ] && [ -w "$ATTACH" ]; } ||
    echo "attachments: $ATTACH/JalteLor_2_0 is not writable; once: sudo mkdir -p $ATTACH && sudo chown \"\$USER\" $ATTACH" >&2

ZALMEDEX_LOGIN_URL="$URL" ZALMEDEX_API_URL="$URL/api" ZALMEDEX_DATA="$DATA" \
    dotnet "$RUN/app/bin/ZalmeDex.Console/debug/ZalmeDex.Console.dll"
