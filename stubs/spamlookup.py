#!/usr/bin/env python3
"""Stand-in for the Stop Forum Spam lookup, which no machine here reaches.

It runs as an HTTP proxy: the contact form asks http://www.stopforumspam.com/api?email=...
through it, and it answers from its own list (stubs/listed.txt, one address a line) in the
reply form the form reads: <appears>yes</appears> or <appears>no</appears>.
Usage: spamlookup.py <port>"""
import os, sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, urlsplit

LIST = os.path.join(os.path.dirname(os.path.abspath(__file__)), "listed.txt")


class Lookup(BaseHTTPRequestHandler):
    def do_GET(self):
        email = parse_qs(urlsplit(self.path).query).get("email", [""])[0].strip().lower()
        with open(LIST) as f:
            listed = {line.strip().lower() for line in f if line.strip()}
        appears = "yes" if email in listed else "no"
        body = ('<response success="true"><type>email</type><appears>%s</appears></response>' % appears).encode()
        self.send_response(200)
        self.send_header("Content-Type", "text/xml")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)


ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1])), Lookup).serve_forever()
