#!/usr/bin/env bash
# Builds everything and runs every test; starts RabbitMQ first when it isn't running.
set -euo pipefail
cd "$(dirname "$0")"
if ! rabbitmqctl -q status >/dev/null 2>&1; then
  (rabbitmq-server >/tmp/calvefen-rabbitmq.log 2>&1 &)
  timeout 120 bash -c 'until rabbitmqctl -q status >/dev/null 2>&1; do sleep 2; done'
fi
dotnet test CalveFen.sln "$@"
