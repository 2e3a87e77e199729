#!/bin/bash
# Builds the program and starts it under Xvfb with the stand-in Windows host (stubs/env.sh).
# DISPLAY set: it starts on that display instead (so a try can screenshot it under one Xvfb).
set -e
source "$(dirname "${BASH_SOURCE[0]}")/env.sh"
top=$(dirname "$STUBS")
dotnet build -c Release "$top/src/MyQuickStart/MyQuickStart.csproj" -o "$top/run/app" >/dev/null
cp "$STUBS/MyQuickStart.exe.config" "$top/run/app/"
cd "$top/run/app"
# HKEY_CURRENT_USER of Mono's registry is $HOME/.mono/registry: the stand-in user's (after the build, which needs the real home).
export HOME=$WINSTUB_ROOT/Users/user
if [ -n "$DISPLAY" ]; then (openbox &) 2>/dev/null; sleep 1; exec mono MyQuickStart.exe; fi
exec xvfb-run -a -s "-screen 0 1280x800x24" bash -c "openbox & sleep 1; exec mono MyQuickStart.exe"
