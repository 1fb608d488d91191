#!/usr/bin/env python3
# Stand-in for the Alipay gateway, which cannot be reached here. POST /notify sends a trade notify to a
# site's notify_url, signed with the merchant key as the gateway signs (MD5 over the sorted fields), and
# returns the site's reply; GET /trade/notify_query.do?partner=&notify_id= answers "true" only for the
# notifies it issued. Usage: gateway.py PORT   (listens on 127.0.0.1)
import hashlib, sys, threading, time, urllib.parse, urllib.request, uuid
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

issued = set()
lock = threading.Lock()


def sign(fields, key):
    text = "&".join(k + "=" + fields[k] for k in sorted(fields) if k not in ("sign", "sign_type") and fields[k] != "")
    return hashlib.md5((text + key).encode("utf-8")).hexdigest()


class Handler(BaseHTTPRequestHandler):
    def reply(self, text):
        body = text.encode("utf-8")
        self.send_response(200)
        self.send_header("Content-Type", "text/plain; charset=utf-8")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def do_GET(self):
        url = urllib.parse.urlsplit(self.path)
        q = dict(urllib.parse.parse_qsl(url.query))
        with lock:
            known = (q.get("partner", ""), q.get("notify_id", "")) in issued
        self.reply("true" if url.path == "/trade/notify_query.do" and known else "false")

    def do_POST(self):
        form = dict(urllib.parse.parse_qsl(self.rfile.read(int(self.headers.get("Content-Length", 0))).decode("utf-8")))
        notify_url, partner, key = form.pop("notify_url"), form.pop("partner"), form.pop("key")
        fields = {"notify_id": uuid.uuid4().hex, "notify_time": time.strftime("%Y-%m-%d %H:%M:%S"),
                  "notify_type": "trade_status_sync", "trade_no": time.strftime("%Y%m%d") + uuid.uuid4().hex[:16],
                  "trade_status": "TRADE_SUCCESS", "subject": "会员充值", "sign_type": "MD5"}
        fields.update(form)
        fields["sign"] = sign(fields, key)
        with lock:
            issued.add((partner, fields["notify_id"]))
        data = urllib.parse.urlencode(fields).encode("utf-8")
        with urllib.request.urlopen(urllib.request.Request(notify_url, data), timeout=120) as res:
            self.reply(res.read().decode("utf-8"))

    def log_message(self, *args):
        pass


ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1])), Handler).serve_forever()
