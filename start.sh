#!/bin/bash
cd "$(dirname "$0")/src"
dotnet build -nologo -v q || exit 1
[ -f App_Data/ECommerceFinal.db ] || sqlite3 App_Data/ECommerceFinal.db < App_Data/schema.sql
fastcgi-mono-server4 /applications=/:"$PWD" /socket=tcp:127.0.0.1:9000 & mono=$!
nginx -p "$PWD/.." -c nginx.conf & nginx=$!
trap 'kill $mono $nginx' EXIT
wait
