#!/bin/sh
# Builds the example and the native stand-in beside it, then runs it on the 32-bit Mono:
#   sh example/run.sh
set -e
cd "$(dirname "$0")/.."
dotnet build example/Example.csproj -c Release -nologo -v q
out=example/bin/Release/net48
sh stubs/native/build.sh "$out"
sh mono32.sh "$out/Example.exe"
