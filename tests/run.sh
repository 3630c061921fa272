#!/usr/bin/env bash
# Builds the whole solution and runs every test, with the stand-ins they need: the stub server
# (geolocation, token generator, reporting service), an SMTP server (aiosmtpd) and an X display.
set -e
cd "$(dirname "$0")/.."
export SRO_RUN="$PWD/run/test"
rm -rf "$SRO_RUN" && mkdir -p "$SRO_RUN"
dotnet build SRO.slnx -v q -nologo
# SROMasivo stand-in: version 1.0.0 is the one installed, 2.0.0 the one the service serves.
dotnet build stubs/SROMasivo -v q -nologo -p:Version=1.0.0 -o "$SRO_RUN/sromasivo-1"
dotnet build stubs/SROMasivo -v q -nologo -p:Version=2.0.0 -o "$SRO_RUN/update"
mono stubs/StubServer/bin/Debug/net48/StubServer.exe 8701 stubs/StubServer/data "$SRO_RUN/update" > "$SRO_RUN/stubserver.log" 2>&1 &
stub=$!
/usr/bin/python3 -m aiosmtpd -n -l 127.0.0.1:2525 -c aiosmtpd.handlers.Mailbox "$SRO_RUN/mail" > "$SRO_RUN/smtp.log" 2>&1 &
smtp=$!
trap 'kill $stub $smtp 2>/dev/null || true' EXIT
for i in $(seq 50); do
  (exec 3<>/dev/tcp/127.0.0.1/8701) 2>/dev/null && (exec 3<>/dev/tcp/127.0.0.1/2525) 2>/dev/null && break
  sleep 0.2
done
xvfb-run -a dotnet test tests/SRO.Tests --no-build -nologo "$@"
