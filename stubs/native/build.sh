#!/bin/sh
# Builds the native stand-in libadwin32.so (i386) into the given folder, the one that holds
# AdApplicationFrame.dll and its .config:   sh stubs/native/build.sh OUTDIR
# Installs the i386 cross compiler (gcc-i686-linux-gnu) on first use.
# -Bsymbolic keeps the library's own calls inside it (libc exports wcslen and wcschr too).
set -e
[ -n "$1" ] || { echo "usage: sh $0 OUTDIR" >&2; exit 2; }
here=$(cd "$(dirname "$0")" && pwd)
if ! command -v i686-linux-gnu-gcc >/dev/null 2>&1; then
  export DEBIAN_FRONTEND=noninteractive
  apt-get update -qq
  apt-get install -y -qq gcc-i686-linux-gnu >/dev/null
fi
mkdir -p "$1"
i686-linux-gnu-gcc -shared -fPIC -O1 -std=gnu11 -fvisibility=hidden -Wl,-Bsymbolic \
  -Wall -Wextra -Wno-missing-field-initializers \
  -o "$1/libadwin32.so" "$here/user32.c" "$here/gdi.c" "$here/crt.c"
