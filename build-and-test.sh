#!/usr/bin/env bash
# Installs and starts PostgreSQL where needed, loads db/giftlist.sql, builds the WPF program and
# runs the service-layer tests against the database. Run as root from anywhere: bash build-and-test.sh
set -euo pipefail
cd "$(dirname "$0")"

if ! command -v pg_lsclusters >/dev/null || [ -z "$(pg_lsclusters -h)" ]; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y postgresql
fi
read -r version cluster _ < <(pg_lsclusters -h | head -n 1)
pg_ctlcluster "$version" "$cluster" status >/dev/null || pg_ctlcluster "$version" "$cluster" start
until pg_isready -q -h localhost; do sleep 1; done

su postgres -c 'psql -q -v ON_ERROR_STOP=1 -d postgres' < db/giftlist.sql

dotnet build src/GiftList.csproj
dotnet test tests/GiftList.Tests
