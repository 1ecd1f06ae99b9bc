#!/usr/bin/env python3
"""Mail stand-in: a small SMTP receiver on localhost that keeps each message it is sent.

Each message is written to the folder given as the second argument as NNNN.eml: the envelope
sender and recipients as X-Envelope-From / X-Envelope-To lines, then the message as received.
Usage: smtp_receiver.py PORT FOLDER
"""
import os
import socketserver
import sys
import threading

FOLDER = sys.argv[2]
COUNTER = [0]
LOCK = threading.Lock()


class Session(socketserver.StreamRequestHandler):
    def reply(self, text):
        self.wfile.write((text + "\r\n").encode("ascii"))

    def handle(self):
        sender, recipients = None, []
        self.reply("220 localhost mail stand-in")
        while True:
            line = self.rfile.readline()
            if not line:
                return
            command = line.decode("latin-1").rstrip("\r\n")
            verb = command[:4].upper()
            if verb in ("HELO", "EHLO"):
                self.reply("250 localhost")
            elif verb == "MAIL":
                sender, recipients = command[10:].strip(), []
                self.reply("250 OK")
            elif verb == "RCPT":
                recipients.append(command[8:].strip())
                self.reply("250 OK")
            elif verb == "DATA":
                self.reply("354 End data with <CR><LF>.<CR><LF>")
                data = []
                while True:
                    part = self.rfile.readline()
                    if not part or part in (b".\r\n", b".\n"):
                        break
                    data.append(part[1:] if part.startswith(b"..") else part)
                self.keep(sender, recipients, b"".join(data))
                self.reply("250 OK")
            elif verb == "RSET":
                sender, recipients = None, []
                self.reply("250 OK")
            elif verb == "NOOP":
                self.reply("250 OK")
            elif verb == "QUIT":
                self.reply("221 Bye")
                return
            else:
                self.reply("502 Command not implemented")

    def keep(self, sender, recipients, data):
        with LOCK:
            COUNTER[0] += 1
            name = os.path.join(FOLDER, "%04d.eml" % COUNTER[0])
        head = "X-Envelope-From: %s\r\nX-Envelope-To: %s\r\n" % (sender, ", ".join(recipients))
        with open(name + ".tmp", "wb") as f:
            f.write(head.encode("latin-1") + data)
        os.rename(name + ".tmp", name)


class Server(socketserver.ThreadingTCPServer):
    allow_reuse_address = True
    daemon_threads = True


if __name__ == "__main__":
    os.makedirs(FOLDER, exist_ok=True)
    Server(("127.0.0.1", int(sys.argv[1])), Session).serve_forever()
