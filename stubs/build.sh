#!/usr/bin/env bash
# Builds the C stand-ins in stubs/ with gcc: bash stubs/build.sh
set -e
cd "$(dirname "$0")"
gcc -shared -fPIC -o kernel32/libkernel32.so kernel32/kernel32.c -ldl
gcc -shared -fPIC -o DelphiLib/libDelphiLib.so DelphiLib/DelphiLib.c
