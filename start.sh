#!/usr/bin/env bash
# Starts the program on this machine, after `dotnet build Psicotropicos.sln`: the stand-ins it
# reaches, on the localhost ports that 006_WinApp/App.config (WinApp.exe.config) names, then
# WinApp.exe under Mono with MONO_IOMAP=all (inside Xvfb when there is no display), on the
# database the build made beside it (006_WinApp/bin/Debug/net48/PSICOTROPICOS2.FDB).
# The stand-ins stop when the program ends.
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
export FIREBIRD_LOCK=${FIREBIRD_LOCK:-$(mktemp -d)}
pids=()
trap 'kill "${pids[@]}" 2>/dev/null || true' EXIT
python3 stubs/licence_server.py 8091 "$(mktemp -d)" & pids+=($!)
python3 stubs/anvisa_server.py 8090 & pids+=($!)
# The maker's services: update packages from PSICO_MAKER_PACKAGES (<app>/<version>.zip), mails kept.
python3 stubs/maker_services.py 8092 "${PSICO_MAKER_PACKAGES:-$(mktemp -d)}" "$(mktemp -d)" & pids+=($!)
cd 006_WinApp/bin/Debug/net48
if [ -n "${DISPLAY:-}" ]; then mono WinApp.exe "$@"; else xvfb-run -a mono WinApp.exe "$@"; fi
