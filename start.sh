#!/usr/bin/env bash
# Starts Portal here: the rss2json stand-in on loopback with a feed folder (the sample one unless
# a folder is given first), then the app pointed at it; --ios starts it as an iOS device.
set -e
feeds=$(realpath "$(dirname "$0")/stubs/Rss2Json/sample")
if [ -d "${1:-}" ]; then feeds=$(realpath "$1"); shift; fi
cd "$(dirname "$0")"
for project in Portal.Linux stubs/Rss2Json; do
  log=$(dotnet build $project -nologo -v q 2>&1) || { echo "$log" >&2; exit 1; }
done
port=$(python3 -c 'import socket; s = socket.socket(); s.bind(("127.0.0.1", 0)); print(s.getsockname()[1])')
dotnet stubs/Rss2Json/bin/Debug/net10.0/Rss2Json.dll "$port" "$feeds" &
trap 'kill $!' EXIT
RSS2JSON_URL="http://127.0.0.1:$port/v1/api.json" dotnet Portal.Linux/bin/Debug/net10.0/Portal.Linux.dll "$@"
