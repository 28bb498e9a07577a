#!/usr/bin/env python3
# Stand-in for the maker's online lookup and update server that TordaRix's GFRDB calls (the
# "rdb_url" setting in gf.db's conf table points at it). It answers from its own data file:
#   GET /query?name=<normalized exe name>[&corp=<publisher>]  ->  {"group": "<AT_NET_GROUP_TYPE>"} or {}
#   GET /update                                              ->  {"version", "url", "exe", "args"} or {}
#   GET /<file>                                              ->  that file from the data file's folder (an update zip)
# Usage: python3 gfrdb.py PORT [DATA.json]   (listens on 127.0.0.1; DATA defaults to gfrdb.json beside it)
import json, os, sys
from http.server import BaseHTTPRequestHandler, HTTPServer
from urllib.parse import urlparse, parse_qs

port = int(sys.argv[1])
data_file = sys.argv[2] if len(sys.argv) > 2 else os.path.join(os.path.dirname(os.path.abspath(__file__)), 'gfrdb.json')


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        with open(data_file) as f:
            data = json.load(f)
        url = urlparse(self.path)
        query = parse_qs(url.query)
        if url.path == '/query':
            name = query.get('name', [''])[0].lower()
            corp = query.get('corp', [''])[0].lower()
            group = data.get('exes', {}).get(name) or data.get('corps', {}).get(corp)
            body = {'group': group} if group else {}
        elif url.path == '/update':
            body = data.get('update', {})
        else:
            path = os.path.join(os.path.dirname(os.path.abspath(data_file)), os.path.basename(url.path))
            if not os.path.isfile(path):
                self.send_error(404)
                return
            with open(path, 'rb') as f:
                body = f.read()
        out = body if isinstance(body, bytes) else json.dumps(body).encode()
        self.send_response(200)
        self.send_header('Content-Type', 'application/json')
        self.send_header('Content-Length', str(len(out)))
        self.end_headers()
        self.wfile.write(out)

    def log_message(self, *args):
        pass


HTTPServer(('127.0.0.1', port), Handler).serve_forever()
