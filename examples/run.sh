#!/usr/bin/env bash
# Builds and starts the inventory example (under Xvfb when there is no display), with the services it needs.
source "$(dirname "$0")/../stubs/services.sh"
dotnet build -v q -nologo "$root/examples/InventoryExample/InventoryExample.csproj" || exit 1
trap stop_services EXIT
start_services || exit 1
exe="$root/examples/InventoryExample/bin/Debug/net48/InventoryExample.exe"
if [ -n "$DISPLAY" ]; then mono "$exe" "$@"; else xvfb-run -a mono "$exe" "$@"; fi
