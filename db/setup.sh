#!/usr/bin/env bash
# Usage: db/setup.sh DATABASE [fresh]
# Starts the local PostgreSQL cluster when it is down, makes the role ixlelin when it is missing,
# and makes DATABASE and loads schema.sql and seed.sql into it when it is missing (with "fresh":
# always, dropping the old one).
set -e
cd "$(dirname "$0")"
run() { if [ "$(id -u)" = 0 ]; then "$@"; else sudo "$@"; fi; }
admin() { run runuser -u postgres -- psql -v ON_ERROR_STOP=1 -qtA -v db="$1"; }
read -r version cluster port status rest <<< "$(pg_lsclusters -h | head -n 1)"
[ "$status" = online ] || run pg_ctlcluster "$version" "$cluster" start
admin "$1" <<< "DO \$\$BEGIN IF NOT EXISTS (SELECT FROM pg_roles WHERE rolname = 'ixlelin') THEN CREATE ROLE ixlelin LOGIN PASSWORD 'ixlelin'; END IF; END\$\$;"
[ "$2" != fresh ] || admin "$1" <<< "DROP DATABASE IF EXISTS :\"db\";"
if [ -z "$(admin "$1" <<< "SELECT 1 FROM pg_database WHERE datname = :'db';")" ]; then
	admin "$1" <<< "CREATE DATABASE :\"db\" OWNER ixlelin;"
	PGPASSWORD=ixlelin psql -h 127.0.0.1 -p "$port" -U ixlelin -d "$1" -v ON_ERROR_STOP=1 -q -f schema.sql -f seed.sql
fi
