#!/usr/bin/env bash
# run-ftp.sh [FOLDER [-r]]: starts Debian's pyftpdlib on a free port of 127.0.0.1 serving FOLDER
# (default: Ralronix.CLR's sources) as user/pass, lists it with the example's FTP part (-r: recursively), stops it.
set -euo pipefail
cd "$(dirname "$0")/../.."
root=$(realpath "${1:-Ralronix.CLR/src}")
dotnet build -v q -nologo examples/ClrExample/ClrExample.csproj >/dev/null
log=$(mktemp)
/usr/bin/python3 -m pyftpdlib -i 127.0.0.1 -p 0 -d "$root" -u user -P pass </dev/null 2>"$log" &
srv=$!
trap 'kill $srv 2>/dev/null; rm -f "$log"' EXIT
for _ in $(seq 50); do grep -q "starting FTP server" "$log" && break; sleep 0.1; done
addr=$(sed -n 's/.*starting FTP server on \(127\.0\.0\.1:[0-9]*\).*/\1/p' "$log")
mono examples/ClrExample/bin/Debug/net48/ClrExample.exe --ftp "$addr" user pass / ${2:-}
