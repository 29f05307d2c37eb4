#!/usr/bin/env bash
# The start command: the application database uid02805a (made and seeded once, kept across
# starts), the build into web/bin, then fastcgi-mono-server4 and nginx on 127.0.0.1.
# PORT (8080) and FASTCGI_PORT (9000) move them. Ctrl-C stops both.
set -e
cd "$(dirname "$0")"
PORT=${PORT:-8080}
FASTCGI_PORT=${FASTCGI_PORT:-9000}
db/setup.sh uid02805a
dotnet build src
run=$(mktemp -d)
cat > "$run/nginx.conf" <<CONF
daemon off;
pid $run/nginx.pid;
error_log $run/error.log;
events {}
http {
	access_log off;
	client_body_temp_path $run/body;
	fastcgi_temp_path $run/fastcgi;
	server {
		listen 127.0.0.1:$PORT;
		root $PWD/web;
		location / {
			fastcgi_pass 127.0.0.1:$FASTCGI_PORT;
			include /etc/nginx/fastcgi_params;
			fastcgi_param PATH_INFO "";
			fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
		}
	}
}
CONF
fastcgi-mono-server4 /applications=/:"$PWD/web" /socket=tcp:127.0.0.1:"$FASTCGI_PORT" &
trap 'kill $! 2>/dev/null' EXIT
echo "Open http://127.0.0.1:$PORT/UID02805A.aspx?ZZLiveBlock=LIVE-DEMO"
nginx -c "$run/nginx.conf"
