#!/bin/bash
# The one test command: database up and loaded, build, all tests (Windows Forms under Xvfb).
set -e
cd "$(dirname "$0")"
export MONO_IOMAP=all
./db-setup.sh
dotnet build Watchdog.sln -c Release
xvfb-run -a dotnet test Watchdog.sln -c Release --no-build "$@"
