#!/usr/bin/env bash
# Builds the program and its tests, then runs the tests on $DISPLAY beside the desktop stand-in.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build -nologo -v q
out=bin/Debug/net48
"$out/desktop" &
desktop=$!
trap 'kill $desktop' EXIT
mono "$out/xunit.console.exe" "$out/CarteleriaDigitalTool.Tests.dll" -noappdomain -parallel none
