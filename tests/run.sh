#!/bin/bash
# Builds every project into build/ and runs the tests there under mono (in Xvfb when there is no
# display). The tests' registry is a fresh folder, so no pot from an earlier run is left in it.
set -e
cd "$(dirname "$0")/.."
dotnet build UsbPot.sln
packages=$(dotnet nuget locals global-packages --list | sed 's/^global-packages: //')
runner="$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
export MONO_REGISTRY_PATH=$(mktemp -d)
trap 'rm -rf "$MONO_REGISTRY_PATH"' EXIT
cd build
if [ -z "$DISPLAY" ]; then
    xvfb-run -a -s "-screen 0 1280x1024x24" mono "$runner" UsbPot.Tests.dll -noshadow -parallel none "$@"
else
    mono "$runner" UsbPot.Tests.dll -noshadow -parallel none "$@"
fi
