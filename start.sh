#!/usr/bin/env bash
# Starts the API server stand-in with its sample data on 127.0.0.1 (port LANROVO_API_PORT, default
# 5080), then the phone host with the app pointed at it. Type commands at the host's prompt.
set -euo pipefail
cd "$(dirname "$0")"
port="${LANROVO_API_PORT:-5080}"

dotnet build Lanrovo.sln -v quiet -nologo
dotnet stubs/ApiServer/bin/Debug/net10.0/Lanrovo.ApiServer.dll --port "$port" &
server=$!
trap 'kill $server' EXIT
until (exec 3<>/dev/tcp/127.0.0.1/"$port") 2>/dev/null; do sleep 0.2; done

LANROVO_SERVICE_URL="http://127.0.0.1:$port" dotnet host/Lanrovo.Host/bin/Debug/net10.0/Lanrovo.Host.dll
