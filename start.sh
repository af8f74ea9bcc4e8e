#!/bin/bash
# Builds the site and serves it on http://127.0.0.1:$PORT/ (8080) until Ctrl+C.
# WEB_ROOT (src/) and MAIL_DIR (mail/) may point at another copy, as the tests do.
set -e
cd "$(dirname "$0")"
PORT=${PORT:-8080}
WEB_ROOT=${WEB_ROOT:-$PWD/src}
MAIL_DIR=${MAIL_DIR:-$PWD/mail}
RUN=$(mktemp -d)

dotnet build src/Site.csproj -nologo -v q
[ -f "$WEB_ROOT/App_Data/site.db" ] || sqlite3 "$WEB_ROOT/App_Data/site.db" < "$WEB_ROOT/App_Data/schema.sql"

trap 'kill $(jobs -p) 2>/dev/null; rm -rf "$RUN"' EXIT
trap 'exit 0' INT TERM

/usr/bin/python3 -m aiosmtpd -n -l 127.0.0.1:25 -c aiosmtpd.handlers.Mailbox "$MAIL_DIR" &
python3 stubs/spamlookup.py $((PORT + 2)) &
http_proxy=http://127.0.0.1:$((PORT + 2)) fastcgi-mono-server4 /applications=/:"$WEB_ROOT"/ /socket=tcp:127.0.0.1:$((PORT + 1)) &
cat > "$RUN/nginx.conf" <<EOF
daemon off;
pid $RUN/nginx.pid;
error_log stderr;
events {}
http {
    access_log off;
    server {
        listen 127.0.0.1:$PORT;
        root $WEB_ROOT;
        index Default.aspx;
        location / {
            fastcgi_pass 127.0.0.1:$((PORT + 1));
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
        }
    }
}
EOF
nginx -p "$RUN" -c "$RUN/nginx.conf" &
echo "serving http://127.0.0.1:$PORT/ (Ctrl+C stops)"
wait
