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

# Mono gives Dns.GetHostAddresses(Dns.GetHostName()) the machine's non-loopback addresses when it
# has any, and formFindDeviceUDP sends its find from those; where unshare is allowed, the script
# therefore runs again in a network namespace that has loopback only (LED_NETNS set).
if [ -z "${LED_NETNS:-}" ] && unshare -n true 2>/dev/null; then
  cleanup; LED_NETNS=1 exec unshare -n bash "$0"
fi
[ -z "${LED_NETNS:-}" ] || ip link set lo up

# Stand-ins
# Serial line (stubs/SerialLine): two pseudo-terminal pairs in $SERIAL_DIR; the card stand-in
# (stubs/LedCard) answers on ttyCARD0, nothing but the tests themselves on ttyCARD1. Its UDP side
# is the card at App.config's PanelIP, 127.0.0.2 (port 58258).
export SERIAL_DIR="$out"
serialline="$out/serialline.so"
gcc -shared -fPIC -o "$serialline" stubs/SerialLine/serialline.c -ldl || { echo "0 passed, 1 failed"; exit 1; }
for n in 0 1; do
  socat pty,raw,echo=0,link="$out/ttyLED$n" pty,raw,echo=0,link="$out/ttyCARD$n" & pids+=($!)
done
for i in $(seq 50); do [ -e "$out/ttyCARD0" ] && [ -e "$out/ttyCARD1" ] && break; sleep 0.1; done
LD_PRELOAD="$serialline" mono stubs/LedCard/bin/Release/net48/LedCard.exe --serial "$out/ttyCARD0" --ip 127.0.0.2 >"$out/card.log" 2>&1 & pids+=($!)
for i in $(seq 100); do [ -s "$out/card.log" ] && break; sleep 0.1; done
# GPRS server (stubs/GprsServer) at App.config's GprsServer address, 127.0.0.1:18080.
mono stubs/GprsServer/bin/Release/net48/GprsServer.exe >"$out/gprs.log" 2>&1 & pids+=($!)
for i in $(seq 100); do [ -s "$out/gprs.log" ] && break; sleep 0.1; done

# One X display for the forms, which does not reset when a test process leaves it (a process that
# came during the reset found no display). Xvfb started with SIGUSR1 ignored sends that signal to
# its parent when it is ready. libgdiplus is not safe against bitmaps and graphics being finalized
# while others draw: each test class runs in a Mono process of its own, with a nursery large
# enough that the garbage collector (and so the finalizers) runs between tests, not during them.
trap : USR1
(trap '' USR1; exec Xvfb -displayfd 3 -screen 0 1280x1024x24 -nolisten tcp -noreset 3>"$out/display" >/dev/null 2>&1) & pids+=($!)
wait $! 2>/dev/null
export DISPLAY=:$(cat "$out/display") MONO_GC_PARAMS=nursery-size=64m
runner=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')xunit.runner.console/2.9.3/tools/net48/xunit.console.exe
passed=0; failed=0
for file in tests/*Tests.cs; do
  class=$(basename "$file" .cs)
  LD_PRELOAD="$serialline" timeout -k 10 300 mono "$runner" "$root/tests/bin/Release/net48/Tests.dll" -class "Tests.$class" -verbose | tee "$out/$class.txt"
  # Counted from the runner's lines for each test, so that a run that hangs after its last test
  # (Mono unloading the tests' application domain) still counts.
  if ! grep -q '^  Finished: ' "$out/$class.txt"; then
    echo "$class: the run ended before its last test"; failed=$((failed + 1)); continue
  fi
  done_=$(grep -c '\[FINISHED\]' "$out/$class.txt"); fail=$(grep -c '\[FAIL\]' "$out/$class.txt")
  passed=$((passed + done_ - fail)); failed=$((failed + fail))
done
echo "$passed passed, $failed failed"
[ "$failed" -eq 0 ]
