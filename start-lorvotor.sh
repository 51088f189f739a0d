#!/usr/bin/env bash
# Starts LorvoTor.exe here under Xvfb (it prints the display it took): first the cloud web API stand-in on 127.0.0.1:8088 (the
# `host` of Dict.xml), with a user it knows (demo / Demo1234, signed up and activated through the stand-in),
# then the program from a copy of its build in a lower-case folder (Program.AppPath lower-cases its path).
# Data: $LORVOTOR_DATA (default /tmp/lorvotor): api/ (the stand-in's), app/ (the program), evlog/.
# Screenshots: DISPLAY=<that display> import -window root shot.png. Stop with Ctrl+C.
set -euo pipefail
cd "$(dirname "$0")"
DATA=${LORVOTOR_DATA:-/tmp/lorvotor}
mkdir -p "$DATA/api" "$DATA/evlog"
dotnet build LorvoTor.sln -nologo -v q >/dev/null

mono stubs/WebApiServer/bin/Debug/WebApiServer.exe 8088 "$DATA/api" &
API=$!
trap 'kill $API 2>/dev/null' EXIT
for i in $(seq 150); do curl -s -o /dev/null http://127.0.0.1:8088/ && break; sleep 0.2; done
if ! grep -q 'name="demo"' "$DATA/api/users.xml" 2>/dev/null; then
  curl -s -d "username=demo&password=Demo1234&email=demo@example.com&firstname=Demo&lastname=User" \
    http://127.0.0.1:8088/API/Account/SignUp.aspx >/dev/null
  curl -s "$(grep -rhoa 'http://[^ ]*Activate.aspx[^ [:cntrl:]]*' "$DATA/api/outbox" | tail -1)" >/dev/null
fi

rm -rf "$DATA/app" && cp -r 001_SecCamSystem/bin/Debug "$DATA/app"
cd "$DATA/app"
MONO_IOMAP=all MONO_EVENTLOG_TYPE="local:$DATA/evlog" xvfb-run -a -s "-ac -screen 0 1280x900x24" bash -c 'echo "LorvoTor on display $DISPLAY"; exec mono LorvoTor.exe' 
