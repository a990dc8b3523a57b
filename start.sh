#!/usr/bin/env bash
# Builds and starts the program (under Xvfb when there is no display), with the services it needs.
source "$(dirname "$0")/stubs/services.sh"
dotnet build -v q -nologo "$root/003_Ui/src/Ui/Ui.csproj" || exit 1
trap stop_services EXIT
start_services || exit 1
if [ -n "$DISPLAY" ]; then
  mono "$root/003_Ui/src/Ui/bin/Debug/net48/Ui.exe"
else
  xvfb-run -a mono "$root/003_Ui/src/Ui/bin/Debug/net48/Ui.exe"
fi
