#!/usr/bin/env bash
# Builds every part and runs the tests under Mono, with the services they need.
source "$(dirname "$0")/stubs/services.sh"
trap stop_services EXIT
start_services || exit 1
xvfb-run -a dotnet test "$root/Store.slnx"
