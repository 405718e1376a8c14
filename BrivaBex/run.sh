#!/usr/bin/env bash
# Builds BrivaBex and the surveyor stand-in, starts the stand-in with a frames file (default: its
# sample stubs/SurveyorServer/frames.txt) and BrivaBex on $DISPLAY, or under Xvfb when there is
# none. BrivaBex runs in its output folder, where result.txt, gps2vdi.log and points.pof are.
# The pty helper of the hand-held buttons' stand-in (stubs/SerialButtons) is preloaded.
#   BrivaBex/run.sh [FRAMES_FILE]
set -e
cd "$(dirname "$0")/.."
frames="$(realpath "${1:-stubs/SurveyorServer/frames.txt}")"
dotnet build -v q -nologo BrivaBex/BrivaBex.csproj
dotnet build -v q -nologo stubs/SurveyorServer/SurveyorServer.csproj
mkdir -p stubs/SerialButtons/obj
gcc -shared -fPIC -o stubs/SerialButtons/obj/libptyshim.so stubs/SerialButtons/ptyshim.c -ldl
shim="$PWD/stubs/SerialButtons/obj/libptyshim.so"
mono stubs/SurveyorServer/bin/Debug/net48/SurveyorServer.exe "$frames" &
server=$!
trap 'kill $server' EXIT
cd BrivaBex/bin/Debug/net48
if [ -n "$DISPLAY" ]; then
  LD_PRELOAD="$shim" mono BrivaBex.exe
else
  LD_PRELOAD="$shim" xvfb-run -a -s "-screen 0 1280x1024x24" mono BrivaBex.exe
fi
