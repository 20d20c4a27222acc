#!/bin/sh
# Remakes contents.db, qa.db and localize.db from their .sql sources (needs the sqlite3 CLI).
set -e
cd "$(dirname "$0")"
for name in contents qa localize; do
	rm -f "$name.db"
	sqlite3 "$name.db" < "$name.sql"
done
