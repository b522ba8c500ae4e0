#!/usr/bin/env bash
# Stand-in for the program's update server (www.updates.example), which is outside this program:
# serves www/ (downloads/free/version.xml, the file DoUpdateDetect reads) over HTTP on this machine.
# The program asks http://www.updates.example/ (port 80), so on the machine that runs the try add
#   127.0.0.1 www.updates.example
# to /etc/hosts by hand; nothing in the code points the host here. Usage: serve.sh [port] (80).
exec python3 -m http.server "${1:-80}" --bind 127.0.0.1 --directory "$(dirname "$0")/www"
