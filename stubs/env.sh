# The stand-in Windows host for one run, sourced by stubs/start.sh and tests/run.sh.
# WINSTUB_ROOT is the stand-in Windows tree (default run/windows beside stubs/): its Start-menu
# folders, Documents and Pictures, and Windows\system32 with the stand-in programs.
STUBS=$(cd "$(dirname "${BASH_SOURCE[0]}")" && pwd)
export WINSTUB_ROOT=${WINSTUB_ROOT:-$(dirname "$STUBS")/run/windows}
export WINSTUB_LOG=${WINSTUB_LOG:-$WINSTUB_ROOT/host.log}
WINSTUB_BIN=$WINSTUB_ROOT/bin
roaming=$WINSTUB_ROOT/Users/user/AppData/Roaming
mkdir -p "$WINSTUB_BIN" "$WINSTUB_ROOT/Windows/system32" "$WINSTUB_ROOT/Users/user/Documents" "$WINSTUB_ROOT/Users/user/Pictures" \
    "$WINSTUB_ROOT/ProgramData/Microsoft/Windows/Start Menu/Programs" "$roaming/Microsoft/Windows/Start Menu/Programs" \
    "$roaming/Microsoft/Internet Explorer/Quick Launch"
gcc -shared -fPIC -O2 -o "$WINSTUB_BIN/libwin32stub.so" "$STUBS/host/win32stub.c"
cp "$STUBS/host/cmd.exe" "$WINSTUB_BIN/cmd.exe"
for p in Shutdown LogOff tsdiscon.exe Explorer.exe explorer.exe rundll32.exe control.exe sysdm.cpl xdg-open calc notepad mspaint control explorer; do
    cp "$STUBS/host/winprog" "$WINSTUB_BIN/$p"
done
cp "$STUBS/host/winprog" "$WINSTUB_ROOT/Windows/Explorer.exe"
for p in notepad.exe calc.exe mspaint.exe SnippingTool.exe; do
    cp "$STUBS/host/winprog" "$WINSTUB_ROOT/Windows/system32/$p"
done
export PATH="$WINSTUB_BIN:$PATH" LD_LIBRARY_PATH="$WINSTUB_BIN${LD_LIBRARY_PATH:+:$LD_LIBRARY_PATH}"
export MONO_REGISTRY_PATH="$WINSTUB_ROOT/registry"
export MONO_IOMAP=all SystemRoot="$WINSTUB_ROOT/Windows" windir="$WINSTUB_ROOT/Windows" Appdata="$roaming"
# The real services cannot be reached from here: requests for them end at a closed port of this
# machine instead of going out, and the loopback server (stubs/server.sh) is asked directly.
export http_proxy=http://127.0.0.1:9 no_proxy=127.0.0.1,localhost
