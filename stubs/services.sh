# Starts, on this machine only, the services the tests and the program reach; sourced by test.sh.
# PostgreSQL: a throw-away cluster in a temporary folder on a free localhost port; the tests read
# its address from PSICO_PG (an Npgsql connection string without a database).
# Mail: stubs/smtp_receiver.py on a free localhost port (PSICO_SMTP_PORT), keeping each message
# as a file in PSICO_SMTP_DIR.
# Maker's services: stubs/maker_services.py on a free localhost port (PSICO_MAKER_PORT): update
# packages from PSICO_MAKER_PACKAGES, mails kept in PSICO_MAKER_DIR/mail.
# Browser: stubs/browser (iexplore) on PATH, keeping the URLs it opens in PSICO_BROWSER_DIR.
# Health agency: stubs/anvisa_server.py (web pages and SOAP service) on a free localhost port
# (PSICO_ANVISA_PORT), with the accounts and inventories of stubs/anvisa_data.json.

free_port() { python3 -c 'import socket; s=socket.socket(); s.bind(("127.0.0.1", 0)); print(s.getsockname()[1])'; }

start_services() {
    local pgbin
    pgbin=$(ls -d /usr/lib/postgresql/*/bin | sort -V | tail -1)
    PG_DIR=$(mktemp -d)
    chown postgres "$PG_DIR"
    local port
    port=$(free_port)
    su postgres -c "$pgbin/initdb -D $PG_DIR/data -A trust -U postgres" > "$PG_DIR/initdb.log"
    su postgres -c "$pgbin/pg_ctl -D $PG_DIR/data -l $PG_DIR/log -w -o '-p $port -k $PG_DIR -c listen_addresses=127.0.0.1' start" > /dev/null
    export PSICO_PG="Server=127.0.0.1;Port=$port;User Id=postgres;Password=postgres;"
    export PSICO_PG_PORT=$port
    PSICO_SMTP_PORT=$(free_port)
    PSICO_SMTP_DIR=$(mktemp -d)
    python3 "$(dirname "${BASH_SOURCE[0]}")/smtp_receiver.py" "$PSICO_SMTP_PORT" "$PSICO_SMTP_DIR" &
    SMTP_PID=$!
    until python3 -c "import socket; socket.create_connection(('127.0.0.1', $PSICO_SMTP_PORT))" 2>/dev/null; do sleep 0.1; done
    export PSICO_SMTP_PORT PSICO_SMTP_DIR
    PSICO_MAKER_PORT=$(free_port)
    PSICO_MAKER_PACKAGES=${PSICO_MAKER_PACKAGES:-$(mktemp -d)}
    PSICO_MAKER_DIR=$(mktemp -d)
    python3 "$(dirname "${BASH_SOURCE[0]}")/maker_services.py" "$PSICO_MAKER_PORT" "$PSICO_MAKER_PACKAGES" "$PSICO_MAKER_DIR" &
    MAKER_PID=$!
    until python3 -c "import socket; socket.create_connection(('127.0.0.1', $PSICO_MAKER_PORT))" 2>/dev/null; do sleep 0.1; done
    export PSICO_MAKER_PORT PSICO_MAKER_PACKAGES PSICO_MAKER_DIR
    PSICO_ANVISA_PORT=$(free_port)
    python3 "$(dirname "${BASH_SOURCE[0]}")/anvisa_server.py" "$PSICO_ANVISA_PORT" &
    ANVISA_PID=$!
    until python3 -c "import socket; socket.create_connection(('127.0.0.1', $PSICO_ANVISA_PORT))" 2>/dev/null; do sleep 0.1; done
    export PSICO_ANVISA_PORT
    # Licence server (always refuses): stubs/licence_server.py, requests kept in PSICO_LICENCE_DIR.
    PSICO_LICENCE_PORT=$(free_port)
    PSICO_LICENCE_DIR=$(mktemp -d)
    python3 "$(dirname "${BASH_SOURCE[0]}")/licence_server.py" "$PSICO_LICENCE_PORT" "$PSICO_LICENCE_DIR" &
    LICENCE_PID=$!
    until python3 -c "import socket; socket.create_connection(('127.0.0.1', $PSICO_LICENCE_PORT))" 2>/dev/null; do sleep 0.1; done
    export PSICO_LICENCE_PORT PSICO_LICENCE_DIR
    PSICO_BROWSER_DIR=$(mktemp -d)
    export PSICO_BROWSER_DIR PATH="$(cd "$(dirname "${BASH_SOURCE[0]}")" && pwd)/browser:$PATH"
}

stop_services() {
    local pgbin
    pgbin=$(ls -d /usr/lib/postgresql/*/bin | sort -V | tail -1)
    [ -n "${PG_DIR:-}" ] && su postgres -c "$pgbin/pg_ctl -D $PG_DIR/data -m fast stop" > /dev/null || true
    [ -n "${SMTP_PID:-}" ] && kill "$SMTP_PID" 2>/dev/null || true
    [ -n "${MAKER_PID:-}" ] && kill "$MAKER_PID" 2>/dev/null || true
    [ -n "${ANVISA_PID:-}" ] && kill "$ANVISA_PID" 2>/dev/null || true
    [ -n "${LICENCE_PID:-}" ] && kill "$LICENCE_PID" 2>/dev/null || true
}
