#!/usr/bin/env bash
# Installs and starts PostgreSQL 15 if needed, then creates the databases afresh:
#   sylania         the ERP (db/*.sql) with the SAE and Arsis stand-in schemas (stubs/db/*.sql)
#   sylania_remoto  the linked server and the branches' databases (db/remoto/*.sql)
set -euo pipefail
cd "$(dirname "$0")/.."
if [ ! -x /usr/lib/postgresql/15/bin/postgres ]; then
  apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq postgresql >/dev/null
fi
pg_lsclusters -h | grep -q '^15 *main' || pg_createcluster 15 main >/dev/null
pg_ctlcluster 15 main start 2>/dev/null || true
until pg_isready -q -h localhost; do sleep 1; done
psql_admin() { su postgres -c "psql -v ON_ERROR_STOP=1 -q $*"; }
psql_admin "-c \"DO \\\$\\\$BEGIN IF NOT EXISTS (SELECT FROM pg_roles WHERE rolname='sylania') THEN CREATE ROLE sylania LOGIN SUPERUSER PASSWORD 'sylania'; END IF; END\\\$\\\$\""
for db in sylania sylania_remoto; do
  psql_admin "-c 'DROP DATABASE IF EXISTS $db' -c 'CREATE DATABASE $db OWNER sylania'"
done
load() { PGPASSWORD=sylania psql -v ON_ERROR_STOP=1 -q -h localhost -U sylania -d "$1" -f "$2"; }
for f in db/*.sql stubs/db/*.sql; do [ -e "$f" ] && load sylania "$f"; done
for f in db/remoto/*.sql; do [ -e "$f" ] && load sylania_remoto "$f"; done
echo "databases ready"
