#!/bin/sh
# Builds the library, the stand-ins and the test program, then runs the tests on the 32-bit Mono.
set -e
cd "$(dirname "$0")"
dotnet build tests/AdApplicationFrame.Tests.csproj -c Release -nologo -v q
out=tests/bin/Release/net48
sh stubs/native/build.sh "$out"
sh mono32.sh "$out/AdApplicationFrame.Tests.exe" "$@"
