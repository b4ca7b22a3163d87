#!/bin/sh
# Serves nortavel.map over CGI on 127.0.0.1:PORT: http://127.0.0.1:PORT/cgi-bin/mapserv?SERVICE=WMS&REQUEST=GetCapabilities (or WFS)
# from a temp folder that links this folder's files and holds punkty.csv, the 1100 points (a 50 x 22 grid, 20 m apart) made here.
port=${1:?usage: serve.sh PORT}
src=$(cd "$(dirname "$0")" && pwd) dir=${TMPDIR:-/tmp}/nortavel-mapserver-$port
mkdir -p "$dir/cgi-bin" && ln -sf "$src/nortavel.map" "$src/mapserver.conf" "$dir/" && ln -sf "$src/cgi-bin/mapserv" "$dir/cgi-bin/" || exit 1
python3 -c 'print("id,nr,WKT"); [print("%d,%d,POINT (%d %d)" % (k, k, 500010 + 20 * (k % 50), 500010 + 20 * (k // 50))) for k in range(1100)]' > "$dir/punkty.csv"
cd "$dir" && exec python3 -m http.server --cgi --bind 127.0.0.1 "$port"
