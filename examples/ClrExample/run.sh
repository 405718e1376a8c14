#!/usr/bin/env bash
# Builds and starts the scanner stand-in (stubs/ClrDevice) on a free port of 127.0.0.1, runs the
# CLR example against it (its arguments follow the port, e.g. --ui) and stops the stand-in again.
set -euo pipefail
cd "$(dirname "$0")/../.."
dotnet build -v q -nologo stubs/ClrDevice/ClrDevice.csproj >/dev/null
dotnet build -v q -nologo examples/ClrExample/ClrExample.csproj >/dev/null
log=$(mktemp)
mono stubs/ClrDevice/bin/Debug/net48/ClrDevice.exe 0 </dev/null >"$log" &
dev=$!
trap 'kill $dev 2>/dev/null; rm -f "$log"' EXIT
for _ in $(seq 50); do grep -q listening "$log" && break; sleep 0.1; done
port=$(sed -n 's/.*127\.0\.0\.1:\([0-9]*\).*/\1/p' "$log" | head -1)
mono examples/ClrExample/bin/Debug/net48/ClrExample.exe 127.0.0.1 "$port" "$@"
