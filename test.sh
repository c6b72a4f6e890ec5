#!/bin/sh
# Builds WaitingEXE and runs its tests: starts the local MariaDB (sql/mariadb.sh) and, where no
# display is set, an Xvfb display.
set -e
cd "$(dirname "$0")"
sh sql/mariadb.sh
if [ -z "$DISPLAY" ]; then
    Xvfb :99 -screen 0 1024x768x24 >/dev/null 2>&1 &
    export DISPLAY=:99
fi
dotnet test tests
