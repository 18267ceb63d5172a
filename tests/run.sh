#!/bin/bash
# Builds the program with the stand-ins and tests its start and error jobs through Program.exe under Mono.
cd "$(dirname "$0")/.." || exit 1
log=$(dotnet build -o bin) || { echo "$log"; exit 1; }
export LD_PRELOAD=$PWD/bin/libuser32.so
pass=0 fail=0

start() { # writes the script to TMPDIR and starts PowerShell hidden on it
  tmp=$(mktemp -d "/tmp/tray test.XXXX")
  TMPDIR=$tmp PATH=$PWD/stubs:$PATH mono bin/Program.exe > "$tmp/out" || return 1
  f=$(ls "$tmp"/*.ps1)
  for i in $(seq 50); do grep -q stand-in "$tmp/out" && break; sleep 0.1; done
  grep -qxF "powershell.exe stand-in: [-w] [hidden] [-ep] [bypass] [-f] [$f]" "$tmp/out" &&
    [ "$(head -n1 "$f")" = $'\xef\xbb\xbfAdd-Type -AssemblyName System.Windows.Forms' ] &&
    [ "$(tail -n1 "$f")" = '[System.Windows.Forms.Application]::Run()' ]
}

error() { # no powershell.exe: a message box stays up until Return closes it
  xvfb-run -a bash -c 'mono bin/Program.exe & p=$!
    timeout 30 xdotool search --sync --onlyvisible --name "" > /dev/null && sleep 1 && kill -0 $p ||
      { kill $p; exit 1; }
    xdotool key Return; wait $p'
}

for t in start error; do
  if $t; then pass=$((pass + 1)); echo "ok: $t"; else fail=$((fail + 1)); echo "FAIL: $t"; fi
done
echo "$pass passed, $fail failed"
[ $fail = 0 ]
