#!/bin/sh
# Builds the portal and serves it on http://127.0.0.1:$PORT/ (default 8080): fastcgi-mono-server4 on
# 127.0.0.1:$FCGI_PORT (default 9099) behind nginx. The database is App_Data/timetrack.db.
# "portal.sh stop" stops both.
here=$(cd "$(dirname "$0")" && pwd)
run="$here/App_Data/run"
if [ "$1" = "stop" ]; then
    [ -f "$run/nginx.pid" ] && kill "$(cat "$run/nginx.pid")"
    [ -f "$run/fastcgi.pid" ] && kill "$(cat "$run/fastcgi.pid")"
    rm -f "$run/nginx.pid" "$run/fastcgi.pid"
    exit 0
fi
set -e
port=${PORT:-8080}
fcgi=${FCGI_PORT:-9099}
dotnet build "$here/time.track.portal.csproj" -nologo -v q
mkdir -p "$run"
sed -e "s|@ROOT@|$here|g" -e "s|@PORT@|$port|g" -e "s|@FCGI@|$fcgi|g" -e "s|@RUN@|$run|g" "$here/nginx.conf" > "$run/nginx.conf"
fastcgi-mono-server4 /applications=/:"$here" /socket=tcp:127.0.0.1:"$fcgi" > "$run/fastcgi.log" 2>&1 &
echo $! > "$run/fastcgi.pid"
nginx -c "$run/nginx.conf"
echo "portal: http://127.0.0.1:$port/Login.aspx"
