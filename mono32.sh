#!/bin/sh
# Lays a 32-bit (i386) Mono into .mono32/ and runs the given program with it:
#   sh mono32.sh PROGRAM.exe [ARGS...]
# The i386 runtime runs under qemu-i386-static on any host processor; the
# managed class libraries come from the host's own Debian Mono packages.
set -e
root=$(cd "$(dirname "$0")" && pwd)/.mono32
if [ ! -x "$root/usr/bin/mono-sgen" ]; then
  export DEBIAN_FRONTEND=noninteractive
  dpkg --add-architecture i386
  apt-get update -qq
  apt-get install -y -qq mono-runtime libmono-windowsbase4.0-cil qemu-user-static >/dev/null
  mkdir -p "$root/debs"
  (cd "$root/debs" && apt-get download -qq \
    mono-runtime-sgen:i386 mono-runtime-common:i386 libc6:i386 libgcc-s1:i386 zlib1g:i386 \
    libgssapi-krb5-2:i386 libkrb5-3:i386 libk5crypto3:i386 libcom-err2:i386 \
    libkrb5support0:i386 libkeyutils1:i386 libssl3:i386 2>/dev/null)
  for d in "$root"/debs/*.deb; do dpkg -x "$d" "$root"; done
fi
MONO_THREADS_SUSPEND=coop exec qemu-i386-static -L "$root" "$root/usr/bin/mono-sgen" "$@"
