#!/bin/bash
# Builds and starts DrariRix under Mono with the stand-in for the adaptor, its sensor modules and the
# direct board (stubs/devices.py), or without it when the first option is --no-devices. Other
# options go to the stand-in (--corrupt-at S, --lose-link-at S, --noise). Without a display, the
# program runs in a virtual one (xvfb-run).
set -u
cd "$(dirname "$0")"
dotnet build src/DrariRix.csproj -c Release --nologo -v q || exit 1
if [ "${1:-}" = "--no-devices" ]; then
    unset STUB_SERIAL_PORTS
else
    export STUB_SERIAL_PORTS="$(mktemp)"
    python3 stubs/devices.py "$@" &
    devices=$!
    trap 'kill $devices; wait $devices; rm -f "$STUB_SERIAL_PORTS"' EXIT
    until [ -s "$STUB_SERIAL_PORTS" ]; do sleep 0.1; done
fi
if [ -n "${DISPLAY:-}" ]; then
    mono src/bin/Release/net48/DrariRix.exe
else
    xvfb-run -a -s "-screen 0 1280x1024x24" mono src/bin/Release/net48/DrariRix.exe
fi
