#!/usr/bin/env python3
"""Stand-in for the maker's web services: one small HTTP server on localhost with

- the update service (SOAP, namespace http://tempuri.org/, WinApp.Update.Updater):
  GetLastVersion, HaveUnconditionalUpdate and GetIgnoreList(appNamespace, infoKey), answered from
  a folder of packages: PACKAGES/<appNamespace>/<version>.zip are the packages, a file
  <version>.unconditional beside one marks it as an update that is installed without asking,
  PACKAGES/<appNamespace>/ignore.txt lists (one a line) the files the update client leaves alone.
  infoKey is the caller's own version. GET /packages/<appNamespace>/<version>.zip downloads one;
  GET / answers 200 (a page to check the connection against).
- the catalogue service (SOAP, WinApp.PsicoWebService.Psicotropicos): GetMedicineCount,
  GetChemistryCount, GetMedicineList / GetChemistryList(start, count, flags),
  UpdateChemistryList(DataSet, collaboratorID), answered from its own catalogue (CATALOGUE below)
  plus what callers uploaded.
  DataSets travel as a .NET DataSet does: an xs:schema and a diffgram.
- Maintenance.SendMail(subject, body) (SOAP, Caldazo.Psicotropicos.Lib.Maintenance.Maintenance):
  each mail is kept as NNNN.txt (subject on the first line, then the body) in FOLDER/mail.

Usage: maker_services.py PORT PACKAGES FOLDER
"""
import os
import re
import sys
import threading
import xml.etree.ElementTree as ET
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from xml.sax.saxutils import escape

PORT = int(sys.argv[1])
PACKAGES = sys.argv[2]
FOLDER = sys.argv[3]
MAIL = os.path.join(FOLDER, "mail")
os.makedirs(MAIL, exist_ok=True)
LOCK = threading.Lock()
TNS = "http://tempuri.org/"
DIFFGR = "urn:schemas-microsoft-com:xml-diffgram-v1"

# The catalogue's own data: chemicals by DCB code (those the agency stand-in also knows, in
# stubs/anvisa_data.json, with the agency's codes), medicines by registration number.
CATALOGUE = {
    "chemistry": [
        {"code_dcb": "00328", "name": "ALPRAZOLAM"},
        {"code_dcb": "01085", "name": "BROMAZEPAM"},
        {"code_dcb": "02345", "name": "CLONAZEPAM"},
        {"code_dcb": "03211", "name": "DIAZEPAM"},
        {"code_dcb": "04046", "name": "FLUOXETINA"},
        {"code_dcb": "05375", "name": "LORAZEPAM"},
        {"code_dcb": "06068", "name": "METILFENIDATO"},
    ],
    "medicine": [
        {"register_ms": "1004306890011", "name": "ALPRAZOLAM 0,5 MG", "manufacture_name": "LABORATORIO ALFA"},
        {"register_ms": "1004306890028", "name": "ALPRAZOLAM 1 MG", "manufacture_name": "LABORATORIO ALFA"},
        {"register_ms": "1058302140017", "name": "CLONAZEPAM 2 MG", "manufacture_name": "FARMACEUTICA BETA"},
        {"register_ms": "1058302140025", "name": "DIAZEPAM 10 MG", "manufacture_name": "FARMACEUTICA BETA"},
        {"register_ms": "1221300510012", "name": "FLUOXETINA 20 MG", "manufacture_name": "INDUSTRIA GAMA"},
    ],
}
COLLABORATORS = [0]


def version_tuple(text):
    return tuple(int(p) for p in re.findall(r"\d+", text or ""))


def packages_of(app):
    folder = os.path.join(PACKAGES, os.path.basename(app))
    if not os.path.isdir(folder):
        return folder, []
    names = [n[:-4] for n in os.listdir(folder) if n.endswith(".zip")]
    return folder, sorted(names, key=version_tuple)


def get_last_version(app, info_key):
    return packages_of(app)[1][-1] if packages_of(app)[1] else ""


def have_unconditional_update(app, info_key):
    folder, versions = packages_of(app)
    mine = version_tuple(info_key)
    return any(version_tuple(v) > mine and os.path.exists(os.path.join(folder, v + ".unconditional"))
               for v in versions)


def get_ignore_list(app, info_key):
    path = os.path.join(packages_of(app)[0], "ignore.txt")
    if not os.path.exists(path):
        return []
    with open(path) as f:
        return [line.strip().lower() for line in f if line.strip()]


def dataset_xml(rows, columns):
    """A DataSet with one table 'Table' as XmlSerializer writes it: schema, then diffgram."""
    cols = "".join('<xs:element name="%s" type="xs:string" minOccurs="0" />' % c for c in columns)
    schema = ('<xs:schema id="NewDataSet" xmlns="" xmlns:xs="http://www.w3.org/2001/XMLSchema" '
              'xmlns:msdata="urn:schemas-microsoft-com:xml-msdata">'
              '<xs:element name="NewDataSet" msdata:IsDataSet="true" msdata:UseCurrentLocale="true">'
              '<xs:complexType><xs:choice minOccurs="0" maxOccurs="unbounded">'
              '<xs:element name="Table"><xs:complexType><xs:sequence>%s</xs:sequence></xs:complexType>'
              '</xs:element></xs:choice></xs:complexType></xs:element></xs:schema>') % cols
    body = "".join(
        '<Table diffgr:id="Table%d" msdata:rowOrder="%d">%s</Table>'
        % (i + 1, i, "".join("<%s>%s</%s>" % (c, escape(str(r.get(c, ""))), c) for c in columns))
        for i, r in enumerate(rows))
    return (schema + '<diffgr:diffgram xmlns:msdata="urn:schemas-microsoft-com:xml-msdata" '
            'xmlns:diffgr="%s"><NewDataSet xmlns="">%s</NewDataSet></diffgr:diffgram>') % (DIFFGR, body)


def dataset_rows(element):
    """The rows of a DataSet parameter (its diffgram), as dicts with lower-case column names."""
    gram = element.find("{%s}diffgram" % DIFFGR)
    if gram is None or len(gram) == 0:
        return []
    return [{re.sub(r"^\{.*\}", "", c.tag).lower(): (c.text or "") for c in row} for row in gram[0]]


def get_list(kind, start, count):
    with LOCK:
        items = list(CATALOGUE[kind])
    columns = ["code_dcb", "name"] if kind == "chemistry" else ["register_ms", "name", "manufacture_name"]
    start, count = int(start), int(count)
    return dataset_xml(items[start:start + count], columns), None


def update_chemistry_list(element, collaborator):
    with LOCK:
        known = set(i["code_dcb"] for i in CATALOGUE["chemistry"])
        for row in dataset_rows(element):
            if row.get("code_dcb") and row["code_dcb"] not in known and row.get("name"):
                CATALOGUE["chemistry"].append({"code_dcb": row["code_dcb"], "name": row["name"]})
                known.add(row["code_dcb"])
        collaborator = int(collaborator or 0)
        if collaborator == 0:
            COLLABORATORS[0] += 1
            collaborator = COLLABORATORS[0]
    return str(collaborator)


def send_mail(subject, body):
    with LOCK:
        n = len(os.listdir(MAIL)) + 1
        with open(os.path.join(MAIL, "%04d.txt" % n), "w", encoding="utf-8") as f:
            f.write((subject or "") + "\n" + (body or ""))
    return None


def array_of_string(items):
    return "".join("<string>%s</string>" % escape(i) for i in items)


def call(method, args, elements):
    a = lambda i: args[i] if i < len(args) else ""
    if method == "GetLastVersion":
        return escape(get_last_version(a(0), a(1)))
    if method == "HaveUnconditionalUpdate":
        return "true" if have_unconditional_update(a(0), a(1)) else "false"
    if method == "GetIgnoreList":
        return array_of_string(get_ignore_list(a(0), a(1)))
    if method in ("GetMedicineCount", "GetChemistryCount"):
        with LOCK:
            return str(len(CATALOGUE["medicine" if "Medicine" in method else "chemistry"]))
    if method in ("GetMedicineList", "GetChemistryList"):
        return get_list("medicine" if "Medicine" in method else "chemistry", a(0), a(1))[0]
    if method == "UpdateChemistryList":
        return update_chemistry_list(elements[0], a(1))
    if method == "SendMail":
        return send_mail(a(0), a(1))
    raise KeyError(method)


class Handler(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"

    def send(self, code, body, ctype="text/xml; charset=utf-8"):
        data = body if isinstance(body, bytes) else body.encode("utf-8")
        self.send_response(code)
        self.send_header("Content-Type", ctype)
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def do_GET(self):
        if self.path == "/":
            return self.send(200, "maker services stand-in", "text/plain")
        m = re.match(r"^/packages/([^/]+)/([^/]+\.zip)$", self.path)
        path = m and os.path.join(PACKAGES, os.path.basename(m.group(1)), os.path.basename(m.group(2)))
        if not path or not os.path.isfile(path):
            return self.send(404, "not found", "text/plain")
        with open(path, "rb") as f:
            self.send(200, f.read(), "application/zip")

    def do_POST(self):
        data = self.rfile.read(int(self.headers.get("Content-Length", 0)))
        try:
            envelope = ET.fromstring(data)
            body = next(e for e in envelope if e.tag.endswith("}Body"))
            request = body[0]
            method = re.sub(r"^\{.*\}", "", request.tag)
            args = [c.text or "" for c in request]
            result = call(method, args, list(request))
        except Exception as exc:  # a SOAP fault, as the client expects it
            fault = ('<soap:Fault><faultcode>soap:Server</faultcode><faultstring>%s</faultstring>'
                     '</soap:Fault>') % escape(repr(exc))
            return self.send(500, envelope_of(fault))
        inner = "" if result is None else "<%sResult>%s</%sResult>" % (method, result, method)
        self.send(200, envelope_of('<%sResponse xmlns="%s">%s</%sResponse>' % (method, TNS, inner, method)))

    def log_message(self, fmt, *args):
        pass


def envelope_of(body):
    return ('<?xml version="1.0" encoding="utf-8"?><soap:Envelope '
            'xmlns:soap="http://schemas.xmlsoap.org/soap/envelope/" '
            'xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance" '
            'xmlns:xsd="http://www.w3.org/2001/XMLSchema"><soap:Body>%s</soap:Body></soap:Envelope>' % body)


if __name__ == "__main__":
    ThreadingHTTPServer(("127.0.0.1", PORT), Handler).serve_forever()
