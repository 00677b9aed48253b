#!/bin/bash
cd "$(dirname "$0")"
db=src/App_Data/ECommerceFinal.db
u=http://127.0.0.1:8080/Panier
rm -f $db
./start.sh > start.log 2>&1 & pid=$!
for i in $(seq 120); do curl -sf $u -o /dev/null && break; sleep 1; done
pass=0 fail=0
check() { if eval "$2"; then pass=$((pass+1)); else fail=$((fail+1)); echo "FAIL: $1"; fi; }
sql() { sqlite3 $db "$1"; }
jar=$(mktemp)
post() { t=$(curl -s -c $jar -b $jar $u/${3-$1} | grep -o 'Token" type="hidden" value="[^"]*' | cut -d'"' -f5); curl -s -c $jar -b $jar -w ' %{http_code}' -d "__RequestVerificationToken=$t&$2" $u/$1; }

old=$(sql "SELECT max(Id) FROM Paniers")
page=$(curl -s $u)
check "Index lists cart 180 and the current cart" '[[ $page == *"Panier 180<"* && $page == *"Panier $old<"* ]]'

sql "INSERT INTO LigneCommandes (Id, quantite, Pan_Id, Pro_Id) VALUES (1, 2, (SELECT max(Id) FROM Paniers), 1), (2, 3, (SELECT max(Id) FROM Paniers), 2), (3, 7, 180, 1)"
page=$(curl -s $u/Details)
check "Details lists the current cart's lines only" '[[ $page == *"Candide : 2 "* && $page == *"Carmen : 3 "* && $page != *": 7 "* ]]'
check "EditLine post saves the quantity" '[[ $(post EditLine/1 "Id=1&quantite=5") == *302 && $(sql "SELECT quantite FROM LigneCommandes WHERE Id = 1") == 5 ]]'
check "EditLine post of quantite=abc redisplays the form, saves nothing" '[[ $(post EditLine/1 "Id=1&quantite=abc") == *"is not valid for quantite."*200 && $(sql "SELECT quantite FROM LigneCommandes WHERE Id = 1") == 5 ]]'
check "Edit2 shows the line's form" '[[ $(curl -s $u/Edit2/2) == *"action=\"/Panier/EditLine\""*"value=\"3\""* ]]'
check "Delete shows the line, its post removes it" '[[ $(curl -s $u/Delete/2) == *"Carmen : 3 ?"* && $(post Delete/2) == *302 && $(sql "SELECT count(*) FROM LigneCommandes WHERE Id = 2") == 0 ]]'
for a in EditLine Edit2 Delete; do
  check "$a answers 400 without an id, 404 for an unknown one" '[[ $(curl -s -o /dev/null -o /dev/null -w "%{http_code} " $u/$a $u/$a/99) == "400 404 " ]]'
done

page=$(curl -s $u/Confirmer; post Confirmer "" Details)
check "Confirmer lists each product with its category and supplier" '[[ $page == *"Candide : Livres, Gallimard"* && $page == *"Carmen : Disques, Erato"* ]]'
page=$(curl -s $u)
check "Confirmer post (no GET) moves the lines to cart 180, replaces the current cart" '[[ $page != *"Panier $old<"* && $page == *"Panier $((old + 1))<"* && $(sql "SELECT Pan_Id FROM LigneCommandes WHERE Id = 1") == 180 ]]'
check "Create post adds a cart that Index lists" '[[ $(post Create) == *302 && $(curl -s $u) == *"Panier $((old + 2))<"* ]]'
check "Create post of Id=abc adds none" '[[ $(post Create Id=abc) == *200 && $(sql "SELECT max(Id) FROM Paniers") == $((old + 2)) ]]'

kill $pid; wait $pid
echo "$pass passed, $fail failed"
[ $fail = 0 ]
