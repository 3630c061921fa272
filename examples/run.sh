#!/usr/bin/env bash
# Runs an example against the stand-ins (stub server and aiosmtpd), which it starts and stops:
#   bash examples/run.sh SLExample texto documento correo ip cuit idSujeto
#   bash examples/run.sh SRODesktopExample cuit clave tipoOperacion archivo.xml [archivo.xml ...]
set -e
cd "$(dirname "$0")/.."
ejemplo=$1; shift
dotnet build examples/$ejemplo -v q -nologo > /dev/null
dotnet build stubs/StubServer -v q -nologo > /dev/null
mkdir -p run/examples
mono stubs/StubServer/bin/Debug/net48/StubServer.exe 8701 stubs/StubServer/data run/update > run/examples/stubserver.log 2>&1 &
stub=$!
/usr/bin/python3 -m aiosmtpd -n -l 127.0.0.1:2525 -c aiosmtpd.handlers.Mailbox run/examples/mail > run/examples/smtp.log 2>&1 &
smtp=$!
trap 'kill $stub $smtp 2>/dev/null || true' EXIT
sleep 1
mono examples/$ejemplo/bin/Debug/net48/$ejemplo.exe "$@"
