#!/usr/bin/env bash
# Builds every project, starts the services the tests use on this machine, and runs all tests
# under Mono and Xvfb. Needs the packages that .ci/run installs; run as root (PostgreSQL is
# started as the postgres user).
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build Psicotropicos.sln -nologo -v q
out=tests/bin/Debug/net48
# Embedded Firebird: the driver loads "fbembed", the system's client library serves it.
fbclient=$(ldconfig -p | awk '/libfbclient\.so\.2 /{print $NF; exit}')
ln -sf "$fbclient" "$out/libfbembed.so"
source stubs/services.sh
start_services
trap stop_services EXIT
runner=$(find "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3" -name xunit.console.exe -path '*net48*' | head -1)
xvfb-run -a mono "$runner" "$out/Tests.dll" -parallel none "$@"
