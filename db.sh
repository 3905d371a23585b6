#!/usr/bin/env bash
# Starts the local PostgreSQL, installing it where it is missing, and creates the database recordar (role recordar,
# as in src/settings.ini) from src/schema.sql and stubs/aprecpar2/parametros.sql where it is not there yet. As root.
set -e
cd "$(dirname "$0")"
command -v pg_ctlcluster >/dev/null || { apt-get update && apt-get install -y postgresql; }
runuser -u postgres -- pg_isready -q || rm -f /var/run/postgresql/.s.PGSQL.* # a stopped server's leftover lock
service postgresql start
until runuser -u postgres -- pg_isready -q; do sleep 1; done
if [ -z "$(runuser -u postgres -- psql -tAc "SELECT 1 FROM pg_database WHERE datname = 'recordar'")" ]; then
   runuser -u postgres -- psql -q -c "CREATE ROLE recordar LOGIN PASSWORD 'recordar'" -c "CREATE DATABASE recordar OWNER recordar"
   PGPASSWORD=recordar psql -q -h localhost -U recordar -d recordar -v ON_ERROR_STOP=1 -f src/schema.sql -f stubs/aprecpar2/parametros.sql
fi
