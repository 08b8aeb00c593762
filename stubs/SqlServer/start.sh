#!/usr/bin/env bash
# Stand-in for SQL Server: starts Debian's PostgreSQL cluster, makes the role and the reconmaster
# database that the stand-in uses (loading schema.sql when the database is new or the schema changed),
# builds the TDS listener and starts it in the background on 127.0.0.1:1433, and waits until it answers.
# "start.sh stop" stops the listener, and the cluster when this script started it.
set -euo pipefail
here="$(cd "$(dirname "$0")" && pwd)"
run="$here/.run"
mkdir -p "$run"

if [ "${1:-}" = stop ]; then
    [ -f "$run/sqlserver.pid" ] && kill "$(cat "$run/sqlserver.pid")" 2>/dev/null || true
    rm -f "$run/sqlserver.pid"
    if [ -f "$run/cluster" ]; then
        pg_ctlcluster $(cat "$run/cluster") stop || true
        rm -f "$run/cluster"
    fi
    exit 0
fi

command -v pg_lsclusters >/dev/null || { apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq postgresql >/dev/null; }
if [ -z "$(pg_lsclusters -h)" ]; then
    pg_createcluster "$(ls /usr/lib/postgresql | sort -n | tail -1)" main >/dev/null
fi
read -r version cluster port status _ < <(pg_lsclusters -h | head -1)
if [ "$status" != online ]; then
    pg_ctlcluster "$version" "$cluster" start
    echo "$version $cluster" > "$run/cluster"
fi

export PGOPTIONS="-c client_min_messages=warning"
psql() { runuser -u postgres -- psql -p "$port" -v ON_ERROR_STOP=1 -qtA "$@"; }
[ -n "$(psql -c "SELECT 1 FROM pg_roles WHERE rolname = 'recon'")" ] || psql -c "CREATE ROLE recon LOGIN PASSWORD 'recon'"
hash="$(md5sum < "$here/schema.sql" | cut -c1-32)"
if [ "$(psql -c "SELECT shobj_description(oid, 'pg_database') FROM pg_database WHERE datname = 'reconmaster'")" != "$hash" ]; then
    psql -c "DROP DATABASE IF EXISTS reconmaster" -c "CREATE DATABASE reconmaster OWNER recon" -c "COMMENT ON DATABASE reconmaster IS '$hash'"
    psql -d reconmaster -c "SET ROLE recon" -f "$here/schema.sql"
fi

dotnet build "$here/SqlServer.csproj" -nologo -v q -o "$run/bin"
[ -f "$run/sqlserver.pid" ] && kill "$(cat "$run/sqlserver.pid")" 2>/dev/null || true
RECON_PG="Host=127.0.0.1;Port=$port;Username=recon;Password=recon;Database=reconmaster" \
    nohup dotnet "$run/bin/SqlServer.dll" "$here/schema.sql" > "$run/sqlserver.log" 2>&1 &
echo $! > "$run/sqlserver.pid"
for _ in $(seq 150); do
    (echo > /dev/tcp/127.0.0.1/1433) 2>/dev/null && exit 0
    sleep 0.2
done
echo "The SQL Server stand-in did not start; see $run/sqlserver.log" >&2
exit 1
