#!/usr/bin/env bash
# Starts the program on this machine, after `dotnet build Psicotropicos.sln`: the stand-ins it
# reaches, on the localhost ports that WinApp/App.config (WinApp.exe.config) names, then
# WinApp.exe under Mono with MONO_IOMAP=all, MONO_THREADS_SUSPEND=coop and LANG=pt_BR.UTF-8 (inside
# Xvfb when there is no display), on the database the build made beside it
# (WinApp/bin/Debug/net48/PSICOTROPICOS2.FDB). What the stand-ins receive is kept in the folder
# it names at the start. The stand-ins stop when the program ends.
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
# Cooperative thread suspension: Mono's signal-based one leaves EINTR in parked threads' errno, and
# Firebird 3.0.11's detach on such a thread (the connection pool's) loops for good on it.
export MONO_THREADS_SUSPEND=coop
export FIREBIRD_LOCK=${FIREBIRD_LOCK:-$(mktemp -d)}
kept=$(mktemp -d)
mkdir "$kept/licence" "$kept/browser"
pids=()
trap 'kill "${pids[@]}" 2>/dev/null || true' EXIT
python3 stubs/licence_server.py 8091 "$kept/licence" & pids+=($!)
python3 stubs/anvisa_server.py 8090 & pids+=($!)
# The maker's services: update packages from PSICO_MAKER_PACKAGES (<app>/<version>.zip), mails kept.
python3 stubs/maker_services.py 8092 "${PSICO_MAKER_PACKAGES:-$(mktemp -d)}" "$kept/maker" & pids+=($!)
# The support's mail server, which Manutenção > Enviar Problema de Uso mails.
python3 stubs/smtp_receiver.py 8093 "$kept/mail" & pids+=($!)
# The browser stand-in (stubs/browser/iexplore), found on PATH, keeps the URLs it is asked to open.
export PATH="$PWD/stubs/browser:$PATH" PSICO_BROWSER_DIR="$kept/browser"
echo "start.sh: kept in $kept: licence/ (requests), maker/mail/ (Maintenance.SendMail), mail/ (problem reports), browser/opened.txt (URLs); AcessoRemoto.log beside WinApp.exe"
cd WinApp/bin/Debug/net48
export LANG=pt_BR.UTF-8
if [ -n "${DISPLAY:-}" ]; then mono WinApp.exe "$@"; else xvfb-run -a mono WinApp.exe "$@"; fi
