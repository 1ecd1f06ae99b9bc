#!/usr/bin/env python3
"""Licence-server stand-in for WinApp.Registro.Especializacao.ValidacaoDigita: it always refuses.

It answers POST /registro (form fields cnpj, email) with "RECUSADO: ..." and keeps each request
it gets as a file NNNN.txt (one "field=value" line each) in the folder given. No licence is ever
issued: the stand-in holds none, so every CNPJ is refused.
Usage: licence_server.py PORT FOLDER
"""
import os
import sys
import threading
import urllib.parse
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

FOLDER = sys.argv[2]
COUNTER = [0]
LOCK = threading.Lock()


class Handler(BaseHTTPRequestHandler):
    def do_POST(self):
        length = int(self.headers.get("Content-Length") or 0)
        fields = urllib.parse.parse_qs(self.rfile.read(length).decode("utf-8"))
        cnpj = fields.get("cnpj", [""])[0]
        with LOCK:
            COUNTER[0] += 1
            name = os.path.join(FOLDER, "%04d.txt" % COUNTER[0])
        with open(name, "w", encoding="utf-8") as f:
            f.write("path=%s\n" % self.path)
            for key in sorted(fields):
                f.write("%s=%s\n" % (key, fields[key][0]))
        body = ("RECUSADO: nenhuma licença registrada para o CNPJ '%s'." % cnpj).encode("utf-8")
        self.send_response(200)
        self.send_header("Content-Type", "text/plain; charset=utf-8")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def log_message(self, *args):
        pass


ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1])), Handler).serve_forever()
