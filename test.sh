#!/bin/bash
# Builds, starts the shop on a fresh database and drives each job with curl; last line: N passed, N failed.
cd "$(dirname "$0")"
db=src/App_Data/ECommerceFinal.db
u=http://127.0.0.1:8080/Panier
rm -f $db
./start.sh > start.log 2>&1 & pid=$!
for i in $(seq 120); do curl -sf $u -o /dev/null && break; sleep 1; done
pass=0 fail=0
check() { if eval "$2"; then pass=$((pass+1)); else fail=$((fail+1)); echo "FAIL: $1"; fi; }
sql() { sqlite3 $db "$1"; }

page=$(curl -s $u)
check "Index lists cart 180 and the current cart" '[[ $page == *"Panier 180<"* && $page == *"Panier $(sql "SELECT max(Id) FROM Paniers")<"* ]]'

kill $pid; wait $pid
echo "$pass passed, $fail failed"
[ $fail = 0 ]
