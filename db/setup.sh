#!/usr/bin/env bash
# Usage: db/setup.sh DATABASE [fresh]
# Starts the local PostgreSQL cluster when it is down, makes the role ixlelin when it is missing,
# and makes DATABASE and loads schema.sql and seed.sql into it when it is missing (with "fresh":
# always, dropping the old one).
set -e
cd "$(dirname "$0")"
run() { if [ "$(id -u)" = 0 ]; then "$@"; else sudo "$@"; fi; }
admin() { run runuser -u postgres -- psql -v ON_ERROR_STOP=1 -qtA "$@"; }
read -r version cluster port status rest <<< "$(pg_lsclusters -h | head -n 1)"
[ "$status" = online ] || run pg_ctlcluster "$version" "$cluster" start
admin -c "DO \$\$BEGIN IF NOT EXISTS (SELECT FROM pg_roles WHERE rolname = 'ixlelin') THEN CREATE ROLE ixlelin LOGIN PASSWORD 'ixlelin'; END IF; END\$\$"
[ "$2" != fresh ] || admin -c "DROP DATABASE IF EXISTS $1"
if [ -z "$(admin -c "SELECT 1 FROM pg_database WHERE datname = '$1'")" ]; then
	admin -c "CREATE DATABASE $1 OWNER ixlelin"
	PGPASSWORD=ixlelin psql -h 127.0.0.1 -p "$port" -U ixlelin -d "$1" -v ON_ERROR_STOP=1 -q -f schema.sql -f seed.sql
fi
