#!/usr/bin/env bash
# Builds the program and its tests, then runs the tests on $DISPLAY beside the desktop stand-in.
# HOME is the test output, so that Mono's file dialog starts from its own settings there.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build -nologo -v q
out=bin/Debug/net48
"$out/desktop" &
desktop=$!
trap 'kill $desktop' EXIT
HOME="$PWD/$out" timeout 900 mono "$out/xunit.console.exe" "$out/CarteleriaDigitalTool.Tests.dll" -noappdomain -parallel none
