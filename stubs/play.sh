#!/usr/bin/env bash
# Starts the host example against a server on this machine: points the save folder's settings at
# 127.0.0.1 and the given port (and, when given, at a hot-update server URL), then runs the game.
# usage: stubs/play.sh <save folder> <port> [hot-update URL]
set -e
here=$(cd "$(dirname "$0")" && pwd)
save=$1; port=$2; hotfix=${3:-}
mkdir -p "$save"
settings="$save/AllMsgData.json"
[ -f "$settings" ] || cp "$here/../src/StreamingAssets/AllMsgData.json" "$settings"
url=null; [ -n "$hotfix" ] && url="\"$hotfix\""
sed -i -E "s#\"ServerIP\":[^,]*#\"ServerIP\":\"127.0.0.1\"#; s#\"ServerPort\":[0-9]*#\"ServerPort\":$port#; s#\"HotFixUrl\":(null|\"[^\"]*\")#\"HotFixUrl\":$url#" "$settings"
exec dotnet run --project "$here/UnityPlayer" -- "$save"
