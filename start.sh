#!/usr/bin/env bash
# Builds and starts the build-server stand-in (stubs/BuildServer, on http://localhost:8111/) and the app on
# http://127.0.0.1:8080/ (fastcgi-mono-server4 behind nginx); Ctrl-C stops what it started.
set -e
cd "$(dirname "$0")"
dotnet build src -v q -nologo && dotnet build stubs/BuildServer -v q -nologo
run=$(mktemp -d)
mkdir "$run/tmp" && ln -s "$PWD/src" "$run/html"
mono stubs/BuildServer/bin/BuildServer.exe http://localhost:8111/ stubs/BuildServer/builds.json & pids=$!
fastcgi-mono-server4 /applications=/:"$PWD/src" /socket=tcp:127.0.0.1:9000 & pids="$pids $!"
nginx -p "$run" -c "$PWD/nginx.conf" & pids="$pids $!"
trap 'kill $pids 2>/dev/null; rm -rf "$run"' EXIT
trap exit INT TERM
echo "MIDashboard on http://127.0.0.1:8080/ (Ctrl-C stops it)"
wait
