#!/bin/bash
# Builds the program and its tests, and runs the tests under Xvfb with the stand-in Windows host.
set -e
top=$(cd "$(dirname "${BASH_SOURCE[0]}")/.." && pwd)
export WINSTUB_ROOT=$top/run/test-windows
rm -rf "$WINSTUB_ROOT"
source "$top/stubs/env.sh"
# Each panel watches its folders with inotify instances, and the tests start many panels in one process.
if [ -w /proc/sys/fs/inotify/max_user_instances ] && [ "$(cat /proc/sys/fs/inotify/max_user_instances)" -lt 1024 ]; then echo 1024 > /proc/sys/fs/inotify/max_user_instances; fi
# Release, as stubs/start.sh builds the program that users run.
dotnet build -c Release -nologo -v q "$top/tests/MyQuickStart.Tests/MyQuickStart.Tests.csproj" -o "$top/run/tests"
runner=$(ls -d ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net472)
cp -r "$runner"/. "$top/run/tests/"
cp "$top/stubs/MyQuickStart.exe.config" "$top/run/tests/"
# HKEY_CURRENT_USER of Mono's registry is $HOME/.mono/registry: the stand-in user's, for the runner and the programs it starts.
export HOME=$WINSTUB_ROOT/Users/user
cd "$top/run/tests"
timeout 1800 xvfb-run -a -s "-screen 0 1280x800x24" bash -c 'openbox & sleep 1; mono xunit.console.exe MyQuickStart.Tests.dll -parallel none "$@"' tests "$@" | tee "$top/run/tests.log"
# The runner's summary decides: a run that ended without one failed.
summary=$(grep -o "Total: [0-9]*, Errors: [0-9]*, Failed: [0-9]*" "$top/run/tests.log" | tail -1 || true)
[[ $summary =~ Total:\ ([0-9]+),\ Errors:\ ([0-9]+),\ Failed:\ ([0-9]+) ]] || { echo "0 passed, 1 failed"; exit 1; }
total=${BASH_REMATCH[1]} errors=${BASH_REMATCH[2]} failed=${BASH_REMATCH[3]}
echo "$((total - errors - failed)) passed, $((errors + failed)) failed"
[ "$errors" = 0 ] && [ "$failed" = 0 ]
