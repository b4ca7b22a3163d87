#!/bin/sh
# Serves wms.map over CGI on 127.0.0.1:PORT: http://127.0.0.1:PORT/cgi-bin/mapserv?SERVICE=WMS&REQUEST=GetCapabilities
cd "$(dirname "$0")" && exec python3 -m http.server --cgi --bind 127.0.0.1 "${1:?usage: serve.sh PORT}"
