#!/usr/bin/env bash
# Stand-in for the studio's cross-promotion server: serves crosspromotion/games.txt and
# crosspromotion/iconsbanners/<name>.png from this folder over HTTP with python3's http.server.
# Usage: serve.sh [port]  (default 8765); the game's UpdateUrl is then http://127.0.0.1:<port>/crosspromotion/
cd "$(dirname "$0")" || exit 1
exec python3 -m http.server --bind 127.0.0.1 "${1:-8765}"
