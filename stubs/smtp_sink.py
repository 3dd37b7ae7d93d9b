#!/usr/bin/env python3
"""Stand-in for the SMTP server that Notifications' MailerService sends through.

A mail sink: it speaks the plain SMTP dialogue (EHLO/HELO, MAIL FROM, RCPT TO, DATA, RSET, NOOP,
QUIT; no TLS, no AUTH) on 127.0.0.1 and appends every message it accepts to a file, one JSON
object a line: {"from": ..., "to": [...], "data": "<the message as sent>"}.

    python3 stubs/smtp_sink.py --port 2525 --out /tmp/calvefen-mails.jsonl
"""
import argparse
import json
import socketserver
import threading

write_lock = threading.Lock()


class SmtpHandler(socketserver.StreamRequestHandler):
    def reply(self, line):
        self.wfile.write((line + "\r\n").encode())

    def handle(self):
        self.reply("220 calvefen smtp sink ready")
        sender, recipients = None, []
        while True:
            raw = self.rfile.readline()
            if not raw:
                return
            line = raw.decode("utf-8", "replace").rstrip("\r\n")
            verb = line[:4].upper()
            if verb == "EHLO":
                self.reply("250-calvefen smtp sink")
                self.reply("250 8BITMIME")
            elif verb == "HELO":
                self.reply("250 calvefen smtp sink")
            elif line.upper().startswith("MAIL FROM:"):
                sender, recipients = address(line[10:]), []
                self.reply("250 OK")
            elif line.upper().startswith("RCPT TO:"):
                if sender is None:
                    self.reply("503 MAIL first")
                else:
                    recipients.append(address(line[8:]))
                    self.reply("250 OK")
            elif verb == "DATA":
                if not recipients:
                    self.reply("503 RCPT first")
                    continue
                self.reply("354 End data with <CR><LF>.<CR><LF>")
                lines = []
                while True:
                    raw = self.rfile.readline()
                    if not raw:
                        return
                    text = raw.decode("utf-8", "replace").rstrip("\r\n")
                    if text == ".":
                        break
                    lines.append(text[1:] if text.startswith(".") else text)
                save({"from": sender, "to": recipients, "data": "\r\n".join(lines)})
                sender, recipients = None, []
                self.reply("250 OK: queued")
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


def address(text):
    """The address inside <...> of a MAIL FROM / RCPT TO argument, without its parameters."""
    text = text.strip()
    if text.startswith("<"):
        return text[1:text.find(">")]
    return text.split(" ")[0]


def save(message):
    with write_lock, open(OUT, "a", encoding="utf-8") as f:
        f.write(json.dumps(message) + "\n")


class Server(socketserver.ThreadingTCPServer):
    allow_reuse_address = True
    daemon_threads = True


if __name__ == "__main__":
    parser = argparse.ArgumentParser(description=__doc__.splitlines()[0])
    parser.add_argument("--port", type=int, default=2525)
    parser.add_argument("--out", default="smtp_sink.jsonl")
    args = parser.parse_args()
    OUT = args.out
    with Server(("127.0.0.1", args.port), SmtpHandler) as server:
        print(f"smtp sink on 127.0.0.1:{args.port}, writing to {OUT}", flush=True)
        server.serve_forever()
