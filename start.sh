#!/usr/bin/env bash
# Builds and starts the program (under Xvfb when there is no display), with the services it needs.
source "$(dirname "$0")/stubs/services.sh"
dotnet build -v q -nologo "$root/Ui/Ui.csproj" || exit 1
trap stop_services EXIT
start_services || exit 1
if [ -n "$DISPLAY" ]; then
  mono "$root/Ui/bin/Debug/net48/Ui.exe"
else
  xvfb-run -a mono "$root/Ui/bin/Debug/net48/Ui.exe"
fi
