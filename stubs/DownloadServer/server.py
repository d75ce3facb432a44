#!/usr/bin/env python3
"""Stand-in for the catalogue's download server (http://downloads.example/), which can't be had here.

It serves the files of one folder at /images/download/<name> (GET and HEAD, Last-Modified from the
file's time, 404 for a file it does not hold) and stores the body of each POST to /addelements.php as a
new file in another folder, answering with an X-SmartLinePost header that names what it stored.
The plug-in reaches it as a proxy (http_proxy), so request lines carry the full URL.

    python3 server.py PORT FILES_FOLDER POSTS_FOLDER
"""
import os
import sys
from email.utils import formatdate
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import urlsplit, unquote

DOWNLOADS = "/images/download/"


class Handler(BaseHTTPRequestHandler):
    def path_only(self):
        return unquote(urlsplit(self.path).path)

    def do_HEAD(self):
        self.send_file(False)

    def do_GET(self):
        self.send_file(True)

    def send_file(self, with_body):
        path = self.path_only()
        name = path[len(DOWNLOADS):]
        file = os.path.join(self.server.files, name)
        if not path.startswith(DOWNLOADS) or not name or "/" in name or not os.path.isfile(file):
            self.send_error(404)
            return
        with open(file, "rb") as f:
            data = f.read()
        self.send_response(200)
        self.send_header("Content-Type", "application/octet-stream")
        self.send_header("Content-Length", str(len(data)))
        self.send_header("Last-Modified", formatdate(os.path.getmtime(file), usegmt=True))
        self.end_headers()
        if with_body:
            self.wfile.write(data)

    def do_POST(self):
        if self.path_only() != "/addelements.php":
            self.send_error(404)
            return
        data = self.rfile.read(int(self.headers.get("Content-Length", 0)))
        name = "%04d.xml" % (len(os.listdir(self.server.posts)) + 1)
        with open(os.path.join(self.server.posts, name), "xb") as f:
            f.write(data)
        self.send_response(200)
        self.send_header("X-SmartLinePost", "stored %s, %d bytes" % (name, len(data)))
        self.send_header("Content-Length", "0")
        self.end_headers()


if __name__ == "__main__":
    server = ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1])), Handler)
    server.files, server.posts = sys.argv[2], sys.argv[3]
    server.serve_forever()
