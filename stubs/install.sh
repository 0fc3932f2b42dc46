#!/bin/sh
# Builds the stand-in for the printer's native library (stubs/libidlprinter.c) and installs
# it where NativeMethods loads the device's own library. Needs root for /system.
set -e
here=$(cd "$(dirname "$0")" && pwd)
mkdir -p /system/usr/lib
gcc -shared -fPIC -O2 -Wall -o /system/usr/lib/libidlprinter.so "$here/libidlprinter.c" -lz -lpthread
