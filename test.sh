#!/usr/bin/env bash
# Builds every project, starts the services the tests use on this machine, and runs all tests
# under Mono and Xvfb. Needs the packages that .ci/run installs; run as root (PostgreSQL is
# started as the postgres user).
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
# Cooperative thread suspension: Mono's signal-based one leaves EINTR in parked threads' errno, and
# Firebird 3.0.11's detach on such a thread (the connection pool's) loops for good on it.
export MONO_THREADS_SUSPEND=coop
# A lock folder of its own, so that no other Firebird process on the machine can block this run.
export FIREBIRD_LOCK=$(mktemp -d)
dotnet build Psicotropicos.sln -nologo -v q
out=tests/bin/Debug/net48
# Embedded Firebird: the driver loads "fbembed", the system's client library serves it.
fbclient=$(ldconfig -p | awk '/libfbclient\.so\.2 / && !found {print $NF; found=1}')
ln -sf "$fbclient" "$out/libfbembed.so"
source stubs/services.sh
start_services
trap stop_services EXIT
runner=$(find "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3" -name xunit.console.exe -path '*net48*' -print -quit)
# A home of its own: the Mono registry and user settings the program keeps there start empty.
export HOME=$(mktemp -d)
status=0
# Mono takes its culture from LANG: pt-BR, as on the users' Windows (masks, typed dates, the agency's).
LANG=pt_BR.UTF-8 xvfb-run -a mono "$runner" "$out/Tests.dll" -parallel none -xml "$out/results.xml" "$@" || status=$?
python3 - "$out/results.xml" <<'PY'
import sys, xml.etree.ElementTree as ET
a = ET.parse(sys.argv[1]).getroot().find("assembly")
print("%s passed, %s failed, %s skipped" % (a.get("passed"), int(a.get("failed")) + int(a.get("errors")), a.get("skipped")))
PY
exit $status
