#!/usr/bin/env bash
# Starts the stand-in for SQL Server: a PostgreSQL 15 cluster of its own on 127.0.0.1, trusting local
# connections, with the role sa and the database LORLEDOR, loaded afresh from src/LORLEDOR.sql.
set -euo pipefail
schema=$(readlink -f "$(dirname "$0")/../src/LORLEDOR.sql")
bin=/usr/lib/postgresql/15/bin
data=/tmp/LORLEDOR-postgres
cd /tmp
if [ ! -s "$data/PG_VERSION" ]; then
	install -d -o postgres -m 700 "$data"
	runuser -u postgres -- "$bin/initdb" -D "$data" -U postgres -A trust >/dev/null
fi
# A server killed a moment ago can linger unreaped, so its lock files are cleared when it doesn't answer.
if ! "$bin/pg_isready" -q -h 127.0.0.1; then
	rm -f "$data/postmaster.pid" /tmp/.s.PGSQL.5432.lock
	runuser -u postgres -- "$bin/pg_ctl" -D "$data" -l "$data/log" -o "-c listen_addresses=127.0.0.1 -k /tmp" -w start >/dev/null
fi
PGOPTIONS='-c client_min_messages=warning' psql -h 127.0.0.1 -U postgres -d postgres -v ON_ERROR_STOP=1 -q -c 'DROP DATABASE IF EXISTS "LORLEDOR" WITH (FORCE)' \
	-c 'DROP ROLE IF EXISTS sa' -c 'CREATE ROLE sa LOGIN' -c 'CREATE DATABASE "LORLEDOR" OWNER sa'
psql -h 127.0.0.1 -U sa -d LORLEDOR -v ON_ERROR_STOP=1 -q -f "$schema"
