#!/usr/bin/env bash
# Starts SROPreMasivo from the run folder run/app against the reporting service's stand-in, whose
# update folder holds SROMasivo 2.0.0. The first run finds the installed 1.0.0, updates it and starts
# it; a second run finds the versions equal and only starts SROMasivo.exe.
set -e
cd "$(dirname "$0")"
dotnet build SRO.slnx -v q -nologo
app=run/app
[ -f $app/SROMasivo.exe ] || dotnet build stubs/SROMasivo -v q -nologo -p:Version=1.0.0 -o $app
dotnet build stubs/SROMasivo -v q -nologo -p:Version=2.0.0 -o run/update
cp SROPreMasivo/bin/Debug/net48/*.dll SROPreMasivo/bin/Debug/net48/SROPreMasivo.exe* $app/
mkdir -p $app/UpdateTemp $app/UpdateBack
mono stubs/StubServer/bin/Debug/net48/StubServer.exe 8701 stubs/StubServer/data run/update > run/stubserver.log 2>&1 &
stub=$!
trap 'kill $stub 2>/dev/null || true' EXIT
sleep 1
cd $app
if [ -n "$DISPLAY" ]; then mono SROPreMasivo.exe; else xvfb-run -a mono SROPreMasivo.exe; fi
sleep 1
echo "== SROMasivo.log"; cat SROMasivo.log
