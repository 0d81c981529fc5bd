#!/usr/bin/env bash
# The README's test command: starts the database replacement and Xvfb when they aren't running,
# builds everything and runs the tests under Mono; ends with "N passed, N failed".
set -euo pipefail
cd "$(dirname "$0")/.."
bash stubs/BIMProjectDatabase/start-database.sh
if [ -z "${DISPLAY:-}" ] || ! xdpyinfo >/dev/null 2>&1; then
    export DISPLAY=:97
    pgrep -f "Xvfb :97" >/dev/null || { Xvfb :97 -screen 0 1280x1024x24 >/dev/null 2>&1 & sleep 2; }
fi
dotnet build BIMReview.slnx -nologo -v q
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
set +e
mono "$runner" tests/bin/Debug/BIMReview.Tests.dll -parallel none -noshadow | tee /tmp/bimreview-tests.log
status=${PIPESTATUS[0]}
set -e
summary=$(grep -o "Total: [0-9]*, Errors: [0-9]*, Failed: [0-9]*" /tmp/bimreview-tests.log | tail -1)
total=$(echo "$summary" | sed 's/Total: \([0-9]*\).*/\1/')
failed=$(echo "$summary" | sed 's/.*Failed: \([0-9]*\)/\1/')
errors=$(echo "$summary" | sed 's/.*Errors: \([0-9]*\),.*/\1/')
echo "tests: $(( ${total:-0} - ${failed:-0} )) passed, $(( ${failed:-0} + ${errors:-0} )) failed"
[ "$status" -eq 0 ] && [ -n "$summary" ] && [ "${total:-0}" -gt 0 ]
