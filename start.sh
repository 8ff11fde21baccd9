#!/usr/bin/env bash
# Starts DradaLor under Mono on a SoftHSM2 token kept in $DRADALOR_TOKENS (default ~/.dradalor-softhsm),
# creating the token when there is none: label DradaLor, SO PIN 12345678, user PIN 1234.
set -e
cd "$(dirname "$0")"
dir="${DRADALOR_TOKENS:-$HOME/.dradalor-softhsm}"
mkdir -p "$dir/tokens"
[ -f "$dir/softhsm2.conf" ] || printf 'directories.tokendir = %s\nobjectstore.backend = file\nlog.level = ERROR\n' "$dir/tokens" > "$dir/softhsm2.conf"
export SOFTHSM2_CONF="$dir/softhsm2.conf"
[ -n "$(ls -A "$dir/tokens")" ] || softhsm2-util --init-token --free --label DradaLor --so-pin 12345678 --pin 1234
dotnet build src/DradaLor.csproj -v q -nologo
export DRADALOR_PKCS11_LIBRARY="${DRADALOR_PKCS11_LIBRARY:-$(ls /usr/lib/softhsm/libsofthsm2.so /usr/lib/*/softhsm/libsofthsm2.so 2>/dev/null | head -n 1)}"
exec mono src/bin/Debug/net48/DradaLor.exe "$@"
