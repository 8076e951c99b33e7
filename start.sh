#!/usr/bin/env bash
# Starts MariaDB if it is not running, builds the main program and runs it under Mono.
# On a machine without a display: xvfb-run -a ./start.sh
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
mysqladmin --protocol=socket status >/dev/null 2>&1 || service mariadb start
dotnet build MineSimulator/MineSimulator.csproj
mono MineSimulator/bin/Debug/MineSimulator.exe "$@"
