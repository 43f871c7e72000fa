#!/usr/bin/env bash
# Makes a fresh TorriMex database from db/schema.sql on the local Firebird 3 server (Debian's
# firebird3.0-server), starting the server first if it is not running, and prints the connection
# string the server stand-in (stubs/TorriMexServer) takes.
# Usage: db/setup.sh [database file]        (default /tmp/torrimex.fdb)
set -euo pipefail
db=${1:-/tmp/torrimex.fdb}
here=$(cd "$(dirname "$0")" && pwd)
. /etc/firebird/3.0/SYSDBA.password

up() { (exec 3<>/dev/tcp/127.0.0.1/3050) 2>/dev/null; }
if ! up; then
  /usr/sbin/fbguard -daemon -forever
  for _ in $(seq 50); do up && break; sleep 0.2; done
fi

rm -f "$db"
{ echo "CREATE DATABASE '127.0.0.1:$db' USER '$ISC_USER' PASSWORD '$ISC_PASSWORD' DEFAULT CHARACTER SET UTF8;"
  cat "$here/schema.sql"; } | isql-fb -q -b >&2

echo "Database=$db;DataSource=127.0.0.1;Port=3050;User=$ISC_USER;Password=$ISC_PASSWORD;Charset=UTF8"
