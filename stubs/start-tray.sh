#!/bin/bash
# Starts the tray as a user runs it, with the stand-ins of stubs/ (see the README): the native
# GbeOs.exe and Pex4IrqListen.exe beside Pex4ServiceTray.exe, the server's FTP (pyftpdlib on
# 127.0.0.1 port 21, unless one already listens there) holding the installer stand-in, Mono's
# local event log and MONO_IOMAP. It needs DISPLAY to name an X display with a system tray.
set -euo pipefail
ROOT="$(cd "$(dirname "$0")/.." && pwd)"
OUT="$ROOT/Pex4ServiceTray/bin/Debug/net48"

dotnet build "$ROOT/Pex4ServiceTray" -v q -nologo
dotnet build "$ROOT/stubs/Gateway" -v q -nologo
dotnet msbuild "$ROOT/stubs/Stubs.targets" -t:BuildGatewayStandIns -p:OutDir="$OUT/" -v:q -nologo

FTP_ROOT="$OUT/ftp-root"
mkdir -p "$FTP_ROOT/C/LSMCE/CONST/GBE"
cp "$ROOT/stubs/Gateway/bin/Debug/net48/Gateway.exe" "$FTP_ROOT/C/LSMCE/CONST/GBE/Gateway.exe"
if ! (exec 3<>/dev/tcp/127.0.0.1/21) 2>/dev/null; then
  /usr/bin/python3 -m pyftpdlib -i 127.0.0.1 -p 21 -d "$FTP_ROOT" -u ftpuser -P '<FTP_PASSWORD>' > "$OUT/ftp.log" 2>&1 &
  trap "kill $!" EXIT
fi

cd "$OUT"
MONO_IOMAP=all MONO_EVENTLOG_TYPE="local:$OUT/eventlog" mono Pex4ServiceTray.exe
