#!/usr/bin/env bash
# Starts ParkApp_demo with its stand-ins: bash start.sh
# Builds when needed, starts the bank terminal stand-in with the port and keys from the program's
# settings (ParkApp_demo/App.config), starts Xvfb when there is no display, then runs the program.
set -u
cd "$(dirname "$0")"
exe=ParkApp_demo/bin/Debug/net48/ParkApp_demo.exe
terminal=stubs/BankTerminal/bin/Debug/net48/BankTerminal.exe
if [ ! -f "$exe" ] || [ ! -f "$terminal" ] || [ -n "$(find BankComm ParkApp_demo stubs -newer "$exe" -type f ! -path '*/bin/*' ! -path '*/obj/*' ! -name '*.so' | head -1)" ]; then
  bash stubs/build.sh && dotnet build ParkApp.sln -nologo -v q || exit 1
fi
setting() { sed -n "s/.*key=\"$1\" value=\"\([^\"]*\)\".*/\1/p" "$exe.config"; }
mono "$terminal" "$(setting BankPort)" "$(setting BankKey)" "$(setting BankIv)" "$(setting BankMacKey)" "$@" &
pids=$!
sleep 1
if [ -z "${DISPLAY:-}" ]; then
  Xvfb :98 -screen 0 1024x768x24 >/dev/null 2>&1 &
  pids="$pids $!"
  export DISPLAY=:98
  sleep 1
fi
trap 'kill $pids 2>/dev/null' EXIT
MONO_IOMAP=all mono "$exe"
