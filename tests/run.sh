#!/usr/bin/env bash
# Builds the launcher, then runs it under mono from a fresh game folder for each case,
# with stubs/bond.exe standing in for the game, and compares all that it prints.
cd "$(dirname "$0")/.." || exit 1
dotnet build src -o build > /dev/null || { echo "build failed"; exit 1; }
passed=0
failed=0

# check NAME URL EXPECTED [missing]: GAME in EXPECTED stands for the game folder;
# with "missing" the game folder gets no bond.exe.
check() {
    local game
    game=$(mktemp -d)
    cp build/jbnightfire_URL_Launcher.exe "$game"
    [ "$4" = missing ] || cp stubs/bond.exe "$game"
    local actual expected="${3//GAME/$game}"
    actual=$(cd / && mono "$game/jbnightfire_URL_Launcher.exe" "$2" < /dev/null 2>&1)
    if [ "$actual" = "$expected" ]; then
        passed=$((passed + 1))
        echo "ok: $1"
    else
        failed=$((failed + 1))
        printf 'FAIL: %s\n--- expected\n%s\n--- actual\n%s\n' "$1" "$expected" "$actual"
    fi
    rm -rf "$game"
}

check "joining a server" 'jbnightfire://127.0.0.1:26015/+name/New%20Player' 'Launching bond.exe...
GAME
+name
New
Player
+connect
127.0.0.1:26015'

check "port ending the link" 'jbnightfire://127.0.0.1:26015' 'Launching bond.exe...
GAME
+connect
127.0.0.1:26015'

check "options with no server" 'jbnightfire://+map/testmap' 'Launching bond.exe...
GAME
jbnightfire:
+map
testmap'

check "bond.exe missing" 'jbnightfire://127.0.0.1:26015/' 'Launching bond.exe...
Could not start bond.exe:
GAME/bond.exe
Because it does not exist!
Check that jbnightfire:/ URL has been installed in to your Nightfire folder with bond.exe.
Press any key to exit.' missing

echo "$passed passed, $failed failed"
[ "$failed" -eq 0 ]
