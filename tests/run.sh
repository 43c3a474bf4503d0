#!/usr/bin/env bash
# Builds the solution, starts the stand-ins that the tests talk to, runs every test under Xvfb
# and ends with the line "N passed, N failed".
set -u
cd "$(dirname "$0")/.."
root=$(pwd)
out=$(mktemp -d)
pids=()
cleanup() { for p in "${pids[@]}"; do kill "$p" 2>/dev/null; done; rm -rf "$out"; }
trap cleanup EXIT

if ! dotnet build LedControlSystem.slnx -c Release -nologo -v q; then
  echo "0 passed, 1 failed"; exit 1
fi

# Stand-ins

runner=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')xunit.runner.console/2.9.3/tools/net48/xunit.console.exe
xvfb-run -a mono "$runner" "$root/tests/bin/Release/net48/Tests.dll" -xml "$out/results.xml"
if [ ! -s "$out/results.xml" ]; then
  echo "0 passed, 1 failed"; exit 1
fi
passed=$(grep -o 'passed="[0-9]*"' "$out/results.xml" | head -1 | tr -dc 0-9)
failed=$(( $(grep -o ' failed="[0-9]*"' "$out/results.xml" | head -1 | tr -dc 0-9) + $(grep -o ' errors="[0-9]*"' "$out/results.xml" | head -1 | tr -dc 0-9) ))
echo "$passed passed, $failed failed"
[ "$failed" -eq 0 ]
