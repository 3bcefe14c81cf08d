#!/usr/bin/env bash
# Installs and starts PostgreSQL 15 if needed, then creates the databases afresh. Column names are the entities'
# member names; there is one file a table, and no foreign keys, so the files load in any order.
#   sylania         the ERP (db/tables, then db/seed) with the SAE and Arsis stand-in schemas (stubs/db/*/)
#   sylania_remoto  the linked server and the branches' databases (db/remoto)
# and installs and starts Firebird 3 for the COI accounting stand-in (stubs/db/coi), at the path and with the
# SYSDBA password that the COI section of src/DatabaseConfig.xml names.
# DB_NAME renames both (DB_NAME and DB_NAME_remoto), for a second copy of the databases on one server.
set -euo pipefail
cd "$(dirname "$0")/.."
DB=${DB_NAME:-sylania}
if [ ! -x /usr/lib/postgresql/15/bin/postgres ]; then
  apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq postgresql >/dev/null
fi
pg_lsclusters -h | grep -q '^15 *main' || pg_createcluster 15 main >/dev/null
pg_ctlcluster 15 main start 2>/dev/null || true
until pg_isready -q -h localhost; do sleep 1; done
psql_admin() { su postgres -c "psql -v ON_ERROR_STOP=1 -q $*"; }
psql_admin "-c \"DO \\\$\\\$BEGIN IF NOT EXISTS (SELECT FROM pg_roles WHERE rolname='sylania') THEN CREATE ROLE sylania LOGIN SUPERUSER PASSWORD 'sylania'; END IF; END\\\$\\\$\""
for db in "$DB" "${DB}_remoto"; do
  psql_admin "-c 'DROP DATABASE IF EXISTS $db WITH (FORCE)' -c 'CREATE DATABASE $db OWNER sylania'" 2>&1 | grep -v 'does not exist' || true
done
load() { PGPASSWORD=sylania psql -v ON_ERROR_STOP=1 -q -h localhost -U sylania -d "$1" -f "$2"; }
load "$DB" <(echo 'CREATE EXTENSION IF NOT EXISTS pgcrypto;')
for f in db/tables/*.sql stubs/db/*/*.sql db/seed/*.sql; do [ -e "$f" ] && [[ $f != stubs/db/coi/* ]] && load "$DB" "$f"; done
for f in db/remoto/*.sql; do [ -e "$f" ] && load "${DB}_remoto" "$f"; done
coi() { sed -n "s:.*<COI>.*<$1>\(.*\)</$1>.*</COI>.*:\1:p" src/DatabaseConfig.xml; }
FB_PASSWORD=$(coi Password); COI_DB=$(coi BaseDeDatos)
if ! command -v isql-fb >/dev/null; then
  apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq firebird3.0-server >/dev/null
fi
if ! pidof -q firebird; then
  # Stopped, the server leaves its security database to isql's embedded access: SYSDBA's password is set there.
  echo "ALTER USER SYSDBA PASSWORD '$FB_PASSWORD'; COMMIT;" | isql-fb -q -user SYSDBA /var/lib/firebird/3.0/system/security3.fdb
  install -d -o firebird -g firebird /run/firebird3.0
  su -s /bin/sh firebird -c '/usr/sbin/fbguard -daemon -forever'
  until (exec 3<>/dev/tcp/localhost/3050) 2>/dev/null; do sleep 1; done
fi
fb() { isql-fb -q -bail -user SYSDBA -password "$FB_PASSWORD" "$@"; }
[ -e "$COI_DB" ] && echo 'DROP DATABASE;' | fb "localhost:$COI_DB"
{ echo "CREATE DATABASE 'localhost:$COI_DB';"; cat stubs/db/coi/*.sql; echo 'COMMIT;'; } | fb
echo "databases ready: $DB, ${DB}_remoto, $COI_DB"
