# Stand-in for the library's web server (http://library.catalogue.example/admin/), which can't be had here.
"""Serves FOLDER as the catalogue: python3 stubs/catalogue_server.py PORT FOLDER, on 127.0.0.1.
Each subfolder is a category, each .pdf in it a catalogue with the .png or .jpg of the same stem
as its display image. The licence server's part always refuses."""
import json
import os
import sys
from datetime import datetime
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import unquote, urlsplit


def catalogue(folder):
    data, number = [], 0
    names = sorted(n for n in os.listdir(folder) if os.path.isdir(os.path.join(folder, n)))
    for category_id, name in enumerate(names, 1):
        category = {"CategoryId": category_id, "CategoryTitle": name, "Catelogues": []}
        for pdf in sorted(f for f in os.listdir(os.path.join(folder, name)) if f.endswith(".pdf")):
            number += 1
            path, stem = os.path.join(folder, name, pdf), pdf[:-4]
            image = stem + (".jpg" if os.path.exists(os.path.join(folder, name, stem + ".jpg")) else ".png")
            when = datetime.fromtimestamp(os.path.getmtime(path)).strftime("%d/%m/%Y %H:%M:%S")
            category["Catelogues"].append({
                "CatalogueId": number, "Title": stem, "Version": "1",
                "DisplayImage": name + "/" + image, "CatalogueFile": name + "/" + pdf,
                "CategoryIdFk": str(category_id), "FileSize": str(os.path.getsize(path)),
                "DisplayOrder": str(number), "createdon": when, "updatedon": when})
        data.append(category)
    return {"StatusCode": "200", "StatusDesc": "OK", "Data": data}


class Handler(BaseHTTPRequestHandler):
    def reply(self, status, body, content_type="text/plain"):
        self.send_response(status)
        self.send_header("Content-Type", content_type)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def admin_path(self):
        # The target is "/admin/..." or, through http_proxy, "http://host/admin/...".
        path = unquote(urlsplit(self.path).path)
        return path[len("/admin/"):] if path.startswith("/admin/") else None

    def do_POST(self):
        self.rfile.read(int(self.headers.get("Content-Length") or 0))
        path = self.admin_path() or ""
        if path.endswith("api/authoriseComputer"):
            self.reply(200, b"FAIL")
        elif path.endswith("api/downloadCatalogue"):
            self.reply(200, json.dumps(catalogue(self.server.folder)).encode(), "application/json")
        else:
            self.reply(404, b"Not Found")

    def do_GET(self):
        path = self.admin_path()
        file = path is not None and os.path.join(self.server.folder, path)
        if not file or not os.path.isfile(file):
            self.reply(404, b"Not Found")
            return
        with open(file, "rb") as f:
            self.reply(200, f.read(), "application/octet-stream")


if __name__ == "__main__":
    server = ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1])), Handler)
    server.folder = sys.argv[2]
    server.serve_forever()
