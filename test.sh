#!/usr/bin/env bash
# Builds the solution and runs every test: bash test.sh
# Installs what is missing first (Mono, Xvfb, gcc), so a new machine needs nothing by hand.
set -u
cd "$(dirname "$0")"
need=()
for p in mono-complete xvfb gcc; do dpkg -s "$p" >/dev/null 2>&1 || need+=("$p"); done
if [ ${#need[@]} -gt 0 ]; then
  apt-get update && DEBIAN_FRONTEND=noninteractive apt-get install -y "${need[@]}" || exit 1
fi
bash stubs/build.sh || exit 1
dotnet build ParkApp.sln -nologo -v q || exit 1
if [ -z "${DISPLAY:-}" ]; then
  Xvfb :97 -screen 0 1024x768x24 >/dev/null 2>&1 &
  xvfb=$!
  trap 'kill $xvfb' EXIT
  export DISPLAY=:97
  sleep 1
fi
export MONO_IOMAP=all
packages=$(dotnet nuget locals global-packages --list | sed 's/^global-packages: //')
out=$(mktemp)
# The runner sits beside the tests, so that Application.StartupPath is their folder.
cp "$packages/xunit.runner.console/2.9.3/tools/net48/"* tests/bin/Debug/net48/
(cd tests/bin/Debug/net48 && timeout 1200 mono xunit.console.exe Tests.dll -noshadow -parallel none) 2>&1 | tee "$out"
rc=${PIPESTATUS[0]}
summary=$(grep -E 'Total: [0-9]+' "$out" | tail -1)
total=$(sed -E 's/.*Total: ([0-9]+).*/\1/' <<<"$summary")
failed=$(sed -E 's/.*Errors: ([0-9]+), Failed: ([0-9]+).*/\1 \2/' <<<"$summary" | awk '{print $1 + $2}')
[ -n "$total" ] && echo "Tests: $((total - failed)) passed, $failed failed"
rm -f "$out"
exit $rc
