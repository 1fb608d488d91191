#!/bin/bash
# Starts the site: fastcgi-mono-server4 runs the web root, nginx on 127.0.0.1:PORT passes every request to it.
# Usage: tools/start-site.sh PORT [WEBROOT]   (WEBROOT defaults to ./web). Ctrl-C (or SIGTERM) stops both.
set -e
PORT=${1:?usage: start-site.sh PORT [WEBROOT]}
WEB=$(cd "${2:-$(dirname "$0")/../web}" && pwd)
RUN=$(mktemp -d /tmp/quarenor-site.XXXXXX)
FCGI=$((PORT + 1))
mkdir -p "$RUN/tmp"
cat > "$RUN/nginx.conf" <<CONF
daemon off;
user root;
worker_processes 1;
pid $RUN/nginx.pid;
error_log $RUN/nginx-error.log;
events { worker_connections 256; }
http {
  access_log off;
  client_body_temp_path $RUN/tmp/body; fastcgi_temp_path $RUN/tmp/fcgi;
  proxy_temp_path $RUN/tmp/proxy; uwsgi_temp_path $RUN/tmp/uwsgi; scgi_temp_path $RUN/tmp/scgi;
  client_max_body_size 20m;
  server {
    listen 127.0.0.1:$PORT;
    root $WEB;
    location / {
      include /etc/nginx/fastcgi_params;
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_param PATH_INFO "";
      fastcgi_pass 127.0.0.1:$FCGI;
    }
  }
}
CONF
export MONO_IOMAP=all
# relative URLs such as "/images/a.png" parse as relative (as on .NET), not as file paths
export MONO_URI_DOTNETRELATIVEORABSOLUTE=true
fastcgi-mono-server4 /applications=/:"$WEB" /socket=tcp:127.0.0.1:$FCGI /loglevels=Error /printlog=true > "$RUN/mono.log" 2>&1 &
MONO_PID=$!
nginx -p "$RUN" -c "$RUN/nginx.conf" &
NGINX_PID=$!
trap 'kill $NGINX_PID $MONO_PID 2>/dev/null; wait 2>/dev/null; rm -rf "$RUN"' EXIT INT TERM
echo "site: http://localhost:$PORT/ (web root $WEB, logs in $RUN)"
wait -n $MONO_PID $NGINX_PID
