#!/usr/bin/env bash
# Installs what this machine lacks (Mono, Xvfb), starts the SQL Server stand-in (stubs/SqlServer) and
#   bash run.sh test   builds everything and runs all tests under Xvfb;
#   bash run.sh        builds and starts the program in a window on $DISPLAY (with no display, on Xvfb's).
# Either way the stand-in, and PostgreSQL when it started it, are stopped at the end.
set -euo pipefail
cd "$(dirname "$0")"

missing=()
dpkg-query -W -f '${Status}' mono-devel 2>/dev/null | grep -q "ok installed" || missing+=(mono-devel)
command -v xvfb-run >/dev/null || missing+=(xvfb)
command -v xauth >/dev/null || missing+=(xauth)
if [ ${#missing[@]} -gt 0 ]; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq "${missing[@]}" >/dev/null
fi

trap 'bash stubs/SqlServer/start.sh stop' EXIT
bash stubs/SqlServer/start.sh

if [ "${1:-}" = test ]; then
    xvfb-run -a dotnet test ReconInventoryCountAdmin.sln 2>&1 | tee TestResults.log || true
    # The summary line, in the plain form that any reader of the log takes: "N passed, N failed".
    sed -n 's/.*Failed: *\([0-9]*\), Passed: *\([0-9]*\).*/\2 passed, \1 failed/p' TestResults.log | tail -1
    grep -q "Passed!" TestResults.log && ! grep -q "Failed!" TestResults.log
else
    dotnet build ReconInventoryCountAdmin/ReconInventoryCountAdmin.csproj -nologo -v q
    exe=ReconInventoryCountAdmin/bin/Debug/net48/ReconInventoryCountAdmin.exe
    if [ -n "${DISPLAY:-}" ]; then mono "$exe"; else xvfb-run -a -s "-screen 0 1400x700x24" mono "$exe"; fi
fi
