#!/bin/bash
# Installs what is missing (Debian's Mono, Xvfb...), builds DrariRix with its tests and runs the
# tests under Mono, in a virtual display.
set -euo pipefail
cd "$(dirname "$0")"
missing=$(for p in mono-complete xvfb xauth libgdiplus fonts-dejavu-core; do dpkg -s "$p" >/dev/null 2>&1 || echo "$p"; done)
command -v python3 >/dev/null || missing="$missing python3"
if [ -n "$(echo $missing)" ]; then
    sudo=""
    [ "$(id -u)" = 0 ] || sudo=sudo
    $sudo apt-get update -q
    DEBIAN_FRONTEND=noninteractive $sudo apt-get install -y -q --no-install-recommends $missing
fi
dotnet build tests/DrariRix.Tests/DrariRix.Tests.csproj -c Release --nologo -v q
packages=$(dotnet nuget locals global-packages --list | sed 's/^global-packages: //')
timeout 1200 xvfb-run -a -s "-screen 0 1280x1024x24" mono "$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
    tests/DrariRix.Tests/bin/Release/net48/DrariRix.Tests.dll
