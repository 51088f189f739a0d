#!/usr/bin/env bash
# Starts LorvoTor.exe here in a display of its own (Xvfb with Debian's jwm, a window manager with a tray; it prints
# the display it took): first the cloud stand-ins of Dict.xml, the web
# API on 127.0.0.1:8088 (`host`) with a user it knows (demo / Demo1234, signed up and activated through it), the FTP
# host on 127.0.0.1:2121 (`FtpServer`, the web API stand-in's accounts with their current passwords; each account's
# root is its camera folder there, as the cloud keeps one store) and the signalling hub on 127.0.0.1:8089 (`signalrhost`),
# then the program from a copy of its build in a lower-case folder (Program.AppPath lower-cases its path).
# Data: $LORVOTOR_DATA (default /tmp/lorvotor): api/ (the stand-ins'), app/ (the program), evlog/.
# Screenshots: DISPLAY=<that display> import -window root shot.png. The display and the stand-ins stay up until Ctrl+C,
# so the program's own restarts (Log Off, after an error or an update) come up in the same display.
set -euo pipefail
cd "$(dirname "$0")"
DATA=${LORVOTOR_DATA:-/tmp/lorvotor}
mkdir -p "$DATA/evlog"
dotnet build LorvoTor.sln -nologo -v q >/dev/null

mono stubs/WebApiServer/bin/Debug/WebApiServer.exe 8088 "$DATA/api" &
API=$!
mono stubs/FtpServer/bin/Debug/FtpServer.exe 2121 "$DATA/api" &
FTP=$!
dotnet stubs/SignalRHub/bin/Debug/SignalRHub.dll 8089 >/dev/null &
HUB=$!
# The program runs in a process group of its own, which its restarts stay in: Ctrl+C ends that group.
trap 'set +e; kill ${WM:-} ${XVFB:-} $API $FTP $HUB 2>/dev/null; [ -z "${APP:-}" ] || kill -- -$APP 2>/dev/null' EXIT
for i in $(seq 150); do curl -s -o /dev/null http://127.0.0.1:8088/ && break; sleep 0.2; done
if ! grep -q 'name="demo"' "$DATA/api/users.xml" 2>/dev/null; then
  curl -s -d "username=demo&password=Demo1234&email=demo@example.com&firstname=Demo&lastname=User" \
    http://127.0.0.1:8088/API/Account/SignUp.aspx >/dev/null
  curl -s "$(grep -rhoa 'http://[^ ]*Activate.aspx[^ [:cntrl:]]*' "$DATA/api/outbox" | tail -1)" >/dev/null
fi

# The FTP stand-in speaks plain FTP: the program's EnableSSL setting (its config.xml, under Mono in /usr/share) is off.
CONF=/usr/share/WellaNo/LorvoTor/XML/config.xml
if [ -f "$CONF" ]; then sed -i 's|<EnableSSL>true</EnableSSL>|<EnableSSL>false</EnableSSL>|' "$CONF"
else mkdir -p "$(dirname "$CONF")" && printf '<?xml version="1.0"?>\n<ProgramConfig><UsernameSelneTor /><PasswordSelneTor /><IsSavePasswordSelneTor>true</IsSavePasswordSelneTor><AutoAddStatus>0</AutoAddStatus><EnableSSL>false</EnableSSL></ProgramConfig>\n' > "$CONF"; fi

# HKCU\SOFTWARE\Microsoft\Windows\CurrentVersion\Run, which Windows always has and Program.EnsureInstall opens
# (its start-up entry, then the copy of XML\ into the data folder): Mono's registry (~/.mono) starts without it.
mkdir -p "$HOME/.mono/registry/CurrentUser/software/microsoft/windows/currentversion/run"
rm -rf "$DATA/app" && cp -r 001_SecCamSystem/bin/Debug "$DATA/app"
# Tahoma, the font of the program's windows (Debian's fonts-wine), so that their texts fit as they do on Windows.
printf '<?xml version="1.0"?>\n<fontconfig><include>/etc/fonts/fonts.conf</include><dir>/usr/share/wine/fonts</dir></fontconfig>\n' > "$DATA/fonts.conf"
export FONTCONFIG_FILE="$DATA/fonts.conf"
for D in $(seq 99 -1 10); do [ -e /tmp/.X11-unix/X$D ] || [ -e /tmp/.X$D-lock ] || break; done
Xvfb :$D -ac -screen 0 1280x900x24 >/dev/null 2>&1 &
XVFB=$!
export DISPLAY=:$D
for i in $(seq 100); do [ -e /tmp/.X11-unix/X$D ] && break; sleep 0.1; done
jwm >/dev/null 2>&1 &
WM=$!
cd "$DATA/app"
echo "LorvoTor on display $DISPLAY (Ctrl+C ends it)"
MONO_IOMAP=all MONO_EVENTLOG_TYPE="local:$DATA/evlog" setsid mono LorvoTor.exe &
APP=$!
wait $XVFB
