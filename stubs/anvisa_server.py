#!/usr/bin/env python3
"""Stand-in for the health agency (SNGPC), for tests and local runs only; not the agency's code.

One small HTTP server on localhost (Python standard library only) that serves, from the data it
holds, what the program reaches:
  * the web pages that WinApp/src/Anvisa/WebAnvisa.cs reads and posts (login with e-mail and
    password, company data, the inventory and its lots, the inventory being edited with its
    SALVAR/EXCLUIR posts, company and substance look-ups, receipts of sent files by month, and the
    product search of the register), answered in UTF-7 as that code reads them;
  * the SOAP service of 004's client br.gov.anvisa.sngpc.sngpc (namespace http://tempuri.org/):
    ValidarUsuario, EnviaArquivoSNGPC, ConsultaDadosArquivoSNGPC, at any path ending in sngpc.asmx.
It keeps its own accounts, companies, register, inventories, received files and receipts (seeded
from a JSON file, default stubs/anvisa_data.json). Each file it receives is checked (login, MD5
hash, well-formed SNGPC message, issuer CNPJ of the account, period) and gets a receipt; an accepted
file's movements change the agency's current stock of each lot.

Usage: python3 anvisa_server.py PORT [DATA.json]
"""
import hashlib
import html
import json
import os
import re
import sys
import threading
import uuid
import xml.etree.ElementTree as ET
from datetime import date, datetime
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, urlsplit

LOCK = threading.RLock()
DB = {}
SESSIONS = {}
UNITS = {1: "mg", 2: "ml", 3: "u"}


def digits(s):
    return "".join(c for c in (s or "") if c.isdigit())


def company(cid):
    return DB["companies"].get(str(cid))


def company_by_cnpj(cnpj):
    for cid, c in DB["companies"].items():
        if digits(c["cnpj"]) == digits(cnpj) and digits(cnpj):
            return cid, c
    return None, None


def account(email, password):
    for a in DB["accounts"]:
        if a["email"].lower() == (email or "").lower() and a["password"] == password:
            return a
    return None


def fmt_cnpj(c):
    c = digits(c).ljust(14)
    return "%s.%s.%s/%s-%s" % (c[0:2], c[2:5], c[5:8], c[8:12], c[12:14])


def fmt_qty(q):
    q = float(q)
    return str(int(q)) if q == int(q) else ("%g" % q).replace(".", ",")


def br_date(iso):
    return datetime.strptime(iso, "%Y-%m-%d").strftime("%d/%m/%Y")


def inventory(cid):
    return DB["inventories"].setdefault(str(cid), {"code": str(1000 + int(cid)), "confirmed": None, "items": [], "editing": []})


# ---------------------------------------------------------------- received files and stock

def message_hash(xml):
    data = xml.replace("\r", "").replace("\n", "").replace("\t", "").encode("ascii", "replace")
    return hashlib.md5(data).hexdigest().upper()


def local(tag):
    return tag.split("}")[-1]


def child_text(el, name):
    for c in el.iter():
        if local(c.tag) == name:
            return (c.text or "").strip()
    return None


def check_file(acc, xml, hash_hex):
    """Returns (errors, root, company id). Errors stop the file or go into its receipt."""
    if message_hash(xml) != (hash_hex or "").upper():
        return ["O hash MD5 informado não confere com o arquivo recebido."], None, None
    try:
        root = ET.fromstring(xml)
    except ET.ParseError as e:
        return ["Arquivo XML mal formado: %s" % e], None, None
    errors = []
    if local(root.tag) != "mensagemSNGPC":
        errors.append("O elemento raiz deve ser mensagemSNGPC.")
    cnpj = child_text(root, "cnpjEmissor")
    cid, _ = company_by_cnpj(cnpj)
    if cid is None or cid not in [str(x) for x in acc["companies"]]:
        errors.append("O CNPJ emissor (%s) não pertence a este usuário." % (cnpj or ""))
    try:
        start = datetime.strptime(child_text(root, "dataInicio") or "", "%Y-%m-%d").date()
        end = datetime.strptime(child_text(root, "dataFim") or "", "%Y-%m-%d").date()
        if start > end:
            errors.append("A data de início é posterior à data de fim.")
        inv = inventory(cid) if cid else None
        if inv and inv["confirmed"] and start < datetime.strptime(inv["confirmed"], "%Y-%m-%d").date():
            errors.append("O período informado começa antes da data do inventário.")
        for r in DB["receipts"]:
            if r["company"] == cid and r["accepted"] and not (end < date.fromisoformat(r["start"]) or start > date.fromisoformat(r["end"])):
                errors.append("O período informado já foi aceito em outro arquivo (%s)." % r["hash"])
                break
    except ValueError:
        errors.append("Datas de início e fim inválidas.")
    return errors, root, cid


def movements(root):
    """(kind, key, lot, signed quantity) for each movement in a message."""
    out = []
    sign = {"Entrada": 1, "Venda": -1, "Transferencia": -1, "Perda": -1}
    for el in root.iter():
        name = local(el.tag)
        for word, s in sign.items():
            if name == "medicamento" + word:
                out.append(("M", digits(child_text(el, "registroMSMedicamento")), child_text(el, "numeroLoteMedicamento"),
                            s * float(child_text(el, "quantidadeMedicamento") or 0)))
            if name == "substanciaInsumo" + word or name == "substanciaInsumoVendaAoConsumidor" and word == "Venda":
                if word == "Venda":
                    q = float(child_text(el, "quantidadeDeInsumoPorUnidadeFarmacotecnica") or 0) * float(child_text(el, "quantidadeDeUnidadesFarmacotecnicas") or 0)
                else:
                    q = float(child_text(el, "quantidadeInsumo" + word) or 0)
                out.append(("I", child_text(el, "codigoInsumo"), child_text(el, "numeroLoteInsumo"), s * q))
    return out


def receive(acc, xml, hash_hex, sent=None):
    errors, root, cid = check_file(acc, xml, hash_hex)
    if root is None:
        return "Arquivo recusado: " + " ".join(errors)
    now = sent or datetime.now().strftime("%Y-%m-%d %H:%M:%S")
    receipt = {"company": cid, "hash": hash_hex.upper(), "xml": xml, "sent": now, "validated": now,
               "start": child_text(root, "dataInicio"), "end": child_text(root, "dataFim"),
               "accepted": not errors, "errors": errors}
    DB["receipts"].append(receipt)
    if not errors:
        for kind, code, lot, qty in movements(root):
            for item in inventory(cid)["items"]:
                if item["kind"] == kind and item["lot"].upper() == (lot or "").upper() and (
                        kind == "M" and digits(product(item["co_apres"])["regms"]) == code or
                        kind == "I" and substance(item["substance"])["dcb"].lower() == (code or "").lower()):
                    item["stock"] = item.get("stock", item["qty"]) + qty
                    break
    # The sender reads the hash at the end of the answer.
    return "Arquivo recebido com sucesso. %s Hash: %s" % (
        "Arquivo validado e aceito." if not errors else "Arquivo com erros: " + " ".join(errors), receipt["hash"])


def product(co_apres):
    return next(p for p in DB["products"] if str(p["co_apres"]) == str(co_apres))


def substance(sid):
    return next(s for s in DB["substances"] if str(s["id"]) == str(sid))


# ---------------------------------------------------------------- pages

def page(body):
    return "<html><body>%s</body></html>" % body


def form(inputs):
    return page("<form method='post'>%s</form>" % "".join(
        "<input type='hidden' name='%s' value='%s'>" % (k, html.escape(str(v), True)) for k, v in inputs))


def stock(item):
    return item.get("stock", item["qty"])


def inventory_rows(cid, items, editing):
    inv = inventory(cid)
    rows = []
    groups = {}
    for it in items:
        groups.setdefault((it["kind"], it.get("co_apres") or it.get("substance")), []).append(it)
    for (kind, key), its in groups.items():
        if kind == "M":
            p = product(key)
            maker = company(p["manufacturer"])["razao"]
            pop = "abrePopupMedicamento('%s','%s','%s','%s')" % (p["name"], maker, p["presentation"], p["regms"])
            if editing:
                for it in its:
                    rows.append("<tr onmouseover=\"%s\"><td>%s</td><td><a href='#' onclick=\"excluir(%s,'M')\">excluir</a></td><td>%s</td><td>%s</td><td>%s</td><td>%s</td></tr>"
                                % (pop, it["lot"], it["seq"], p["regms"], p["form"], p["co_apres"], fmt_qty(it["qty"])))
            else:
                rows.append("<tr onmouseover=\"%s\"><td>%s</td><td><a href='#' onclick=\"visualizaLoteProduto('%s','%s')\">lotes</a></td></tr>"
                            % (pop, p["name"], inv["code"], p["co_apres"]))
        else:
            s = substance(key)
            names = ", ".join(sorted({company(it["supplier"])["razao"] for it in its}))
            unit = UNITS[its[0]["unit"]]
            pop = "abrePopupInsumo('%s','%s','%s','%s')" % (s["name"], names, s["id"], s["dcb"])
            if editing:
                for it in its:
                    rows.append("<tr onmouseover=\"%s\"><td>%s</td><td><a href='#' onclick=\"excluir(%s,'I')\">excluir</a></td><td>%s</td><td>%s</td><td>%s</td><td>%s %s</td></tr>"
                                % (pop, it["lot"], it["seq"], fmt_cnpj(company(it["supplier"])["cnpj"]), it["unit"], s["id"], fmt_qty(it["qty"]), unit))
            else:
                total = sum(stock(it) for it in its)
                rows.append("<tr onmouseover=\"%s\"><td>%s</td><td>%s %s</td><td><a href='#' onclick=\"visualizaLoteInsumo('%s','%s','%s')\">lotes</a></td></tr>"
                            % (pop, s["name"], fmt_qty(total), unit, inv["code"], s["id"], its[0]["unit"]))
    return "".join(rows)


def view_inventory(cid):
    inv = inventory(cid)
    head = ""
    if inv["confirmed"]:
        head += "<tr><td>Data de confirma&ccedil;&atilde;o do invent&aacute;rio: %s</td></tr>" % br_date(inv["confirmed"])
        ends = [r["end"] for r in DB["receipts"] if r["company"] == cid and r["accepted"]]
        if ends:
            head += "<tr><td>&Uacute;ltimo per&iacute;odo informado: %s</td></tr>" % br_date(max(ends))
    else:
        head += "<tr><td>Invent&aacute;rio n&atilde;o confirmado</td></tr>"
    return page("<table>%s</table><table>%s</table>" % (head, inventory_rows(cid, inv["items"], False) if inv["confirmed"] else ""))


def view_lot(cid, q):
    inv = inventory(cid)
    if q.get("CO_INVENTARIO") != inv["code"]:
        return page("Invent&aacute;rio n&atilde;o encontrado")
    if q.get("tpVisualizacao") == "P":
        its = [i for i in inv["items"] if i["kind"] == "M" and str(i["co_apres"]) == q.get("CO_APRESENTACAO_PRODUTO")]
        unit = "unidades"
    else:
        its = [i for i in inv["items"] if i["kind"] == "I" and str(i["substance"]) == q.get("ID_SUBSTANCIA_INSUMO")]
        unit = UNITS[its[0]["unit"]] if its else ""
    lot = q.get("NU_LOTE")
    if not lot:
        lots = sorted({i["lot"] for i in its})
        return page("<select name='NU_LOTE'><option value=''>Selecione</option>%s</select>" % "".join(
            "<option value='%s'>%s</option>" % (l, l) for l in lots))
    total = sum(stock(i) for i in its if i["lot"] == lot)
    return page("<table><tr><td>Lote</td><td>%s</td><td></td></tr><tr><td>Quantidade estoque atual</td><td>%s</td><td>%s</td></tr></table>"
                % (lot, unit, fmt_qty(total)))


def company_lookup(cnpj):
    cid, c = company_by_cnpj(cnpj)
    if c is None:
        return form([("strIdeEmpre", ""), ("strTemEmpre", "N"), ("strNomFanta", ""), ("strRazSocia", ""), ("strNumerAFE", ""), ("strNumeroAE", "")])
    return form([("strIdeEmpre", cid), ("strTemEmpre", "S"), ("strNomFanta", c["fantasia"]), ("strRazSocia", c["razao"]),
                 ("strNumerAFE", c.get("afe", "")), ("strNumeroAE", c.get("ae", ""))])


def search_lookup(q):
    kind, code = q.get("hidTpCons"), q.get("hidCodigo", "")
    if kind == "EMPRESA":
        return company_lookup(code)
    if kind == "DCB":
        s = next((s for s in DB["substances"] if s["dcb"].lower() == code.strip().lower()), None)
        return form([("strTemDcb", "S" if s else "N"), ("strIdSubsta", s["id"] if s else ""), ("strNomSubst", s["name"] if s else "")])
    p = next((p for p in DB["products"] if digits(p["regms"]) == digits(code)), None)
    if p is None:
        return form([("strCodApres", ""), ("strTemProdu", "N")])
    return form([("strCodApres", p["co_apres"]), ("strTemProdu", "S"), ("strNomProdu", p["name"]),
                 ("strNomEmpre", company(p["manufacturer"])["razao"]), ("strAprComer", p["presentation"]), ("strForFarma", p["form"])])


def receipts_page(cid, year, month):
    out = []
    for r in DB["receipts"]:
        if r["company"] != cid or not r["sent"].startswith("%04d-%02d" % (year, month)):
            continue
        out.append("<table><TBODY><TR><TD>Hash</TD><TD>Emissor</TD><TD>In&iacute;cio</TD><TD>Fim</TD><TD>Envio</TD><TD>Valida&ccedil;&atilde;o</TD><TD>Validado</TD><TD>Aceito</TD></TR>"
                   "<TR><TD><a href='sngpc_frmArquivo.asp?hash=%s'>%s</a></TD><TD>%s</TD><TD>%s</TD><TD>%s</TD><TD>%s</TD><TD>%s</TD><TD>SIM</TD><TD>%s</TD></TR>"
                   "<TR><TD><TABLE>%s</TABLE></TD></TR></TBODY></table>"
                   % (r["hash"], r["hash"], fmt_cnpj(company(cid)["cnpj"]), r["start"], r["end"], r["sent"], r["validated"],
                      "SIM" if r["accepted"] else "N&Atilde;O", "<HR>".join(html.escape(e) for e in r["errors"])))
    return page("".join(out))


def edit_page(cid, q):
    inv = inventory(cid)
    if q.get("inventario") == "copiado":
        return form([("hidCodInvent", inv["code"]), ("hidOpcao", ""), ("hidAba", "")])
    return page("<table>%s</table>" % inventory_rows(cid, inv["editing"], True))


def edit_post(cid, q):
    inv = inventory(cid)
    if q.get("hidOpcao") == "EXCLUIR":
        seq = int(q.get("hidSequencia") or 0)
        inv["editing"] = [i for i in inv["editing"] if i["seq"] != seq]
        return page("Item exclu&iacute;do do invent&aacute;rio com sucesso")
    if q.get("hidOpcao") != "SALVAR":
        return edit_page(cid, q)
    seq = 1 + max([i["seq"] for i in inv["editing"]] + [0])
    try:
        if q.get("hidCodApres"):
            product(q["hidCodApres"])
            item = {"seq": seq, "kind": "M", "co_apres": q["hidCodApres"], "lot": q.get("txtLote", "").upper(), "qty": float(digits(q.get("txtQuantidade")) or 0)}
        else:
            substance(q.get("hidSubstancia"))
            sid, _ = company_by_cnpj(q.get("txtCNPJ"))
            if sid is None:
                raise StopIteration
            item = {"seq": seq, "kind": "I", "substance": q["hidSubstancia"], "supplier": sid, "lot": q.get("txtLoteFarmacia", "").upper(),
                    "unit": int(q.get("cboTpInsumo") or 3), "qty": float(q.get("txtQtdInsumo", "0").replace(".", "").replace(",", "."))}
    except (StopIteration, ValueError):
        return page("Dados inv&aacute;lidos: item n&atilde;o inclu&iacute;do no invent&aacute;rio")
    if item["qty"] <= 0 or not item["lot"]:
        return page("Lote e quantidade s&atilde;o obrigat&oacute;rios: item n&atilde;o inclu&iacute;do no invent&aacute;rio")
    inv["editing"].append(item)
    return page("Item inclu&iacute;do no invent&aacute;rio com sucesso")


def company_data(cid):
    c = company(cid)
    r = c["responsible"]
    # WebAnvisa finds the responsible's and the CRF's rows by their labels without decoding entities.
    return page("<table><tr><td>Raz&atilde;o Social</td><td>%s</td></tr><tr><td>Nome Fantasia</td><td>%s</td></tr><tr><td>CNPJ</td><td>%s</td></tr>"
                "<tr><td>Responsável Técnico</td><td>%s</td></tr><tr><td>CRF</td><td>%s/%s</td></tr></table>"
                % (c["razao"], c["fantasia"], fmt_cnpj(c["cnpj"]), r["name"], r["crf"], r["uf"]))


def login(sess, q):
    step = q.get("hidPasso")
    if not step:
        acc = account(q.get("email"), q.get("senha"))
        sess.clear()
        if acc is None:
            return page("E-mail ou senha inv&aacute;lidos")
        sess["account"] = acc
        opts = "".join("<option value='%s'>%s</option>" % (cid, company(cid)["razao"]) for cid in acc["companies"])
        return page("<form method='post'><select name='IDPESSOAREPRESENTADA'><option value=''>Selecione</option>%s</select>"
                    "<input type='hidden' name='hidPessoaFisica' value='%s'></form>" % (opts, acc["person_id"]))
    acc = sess.get("account")
    cid = q.get("hidPessoaRepresentada")
    if acc is None or cid not in [str(x) for x in acc["companies"]] or q.get("hidPessoaFisica") != str(acc["person_id"]):
        return page("Acesso negado")
    if step == "1":
        return page("<form method='post'><select name='CBOTIPOS'><option value='1' id='%s'>Respons&aacute;vel T&eacute;cnico</option></select></form>" % acc["person_id"])
    sess["company"] = cid
    return page("Acesso liberado")


def datavisa(path, q):
    if path.endswith("seleciona_Empresa.asp"):
        name = (q.get("NO_RAZAO_SOCIAL") or "").strip().lower()
        found = [c for c in DB["companies"].values() if name and (name in c["razao"].lower() or name in c["fantasia"].lower())]
        return page("<select name='lEmpresas'>%s</select>" % "".join(
            "<option value='%s#%s'>%s</option>" % (digits(c["cnpj"]), c["razao"], c["razao"]) for c in found))
    if path.endswith("rconsulta_produto_internet.asp"):
        reg = digits(q.get("Registro"))
        rows = []
        for p in DB["products"]:
            if reg and digits(p["regms"]).startswith(reg):
                m = company(p["manufacturer"])
                rows.append("<tr><td><a href=\"javascript:ver_detalhes('%s','%s','%s','%s','%s','%s','%s')\">%s</a></td></tr>"
                            % (p["co_produto"], p["name"], m["razao"], p["processo"], digits(p["regms"])[:9], p["autorizacao"], digits(m["cnpj"]), p["name"]))
        return page("<table>%s</table>" % "".join(rows))
    if path.endswith("rconsulta_produto_detalhe.asp"):
        rows = []
        for p in DB["products"]:
            if str(p["co_produto"]) == q.get("CO_PRODUTO"):
                m = company(p["manufacturer"])
                rows.append("<tr><td>%s</td><td>%s</td><td>%s</td><td>%s</td></tr>" % (p["presentation"], p["form"], p["regms"], p["situation"]))
                rows.append("<tr><th>Nome da Empresa:</th><td>%s</td></tr><tr><th>Nome Comercial:</th><td>%s</td></tr>"
                            "<tr><th>Princ&iacute;pio Ativo:</th><td>%s</td></tr><tr><th>Registro:</th><td>%s</td></tr>"
                            "<tr><th>Local de Fabrica&ccedil;&atilde;o:</th><td>%s</td></tr>" % (m["razao"], p["name"], p["chemistry"], p["regms"], p["made_in"]))
        return page("<table>%s</table>" % "".join(rows))
    return None


# ---------------------------------------------------------------- SOAP

def soap(body):
    root = ET.fromstring(body)
    call = next(el for el in root.iter() if local(el.tag) in ("ValidarUsuario", "EnviaArquivoSNGPC", "ConsultaDadosArquivoSNGPC"))
    args = {local(c.tag): (c.text or "") for c in call}
    name = local(call.tag)
    acc = account(args.get("email"), args.get("senha"))
    if name == "ValidarUsuario":
        result = "OK" if acc else "Usuario ou senha invalidos"
    elif acc is None:
        result = "Acesso negado: e-mail ou senha invalidos"
    elif name == "EnviaArquivoSNGPC":
        result = receive(acc, args.get("xml", ""), args.get("hashMd5Hex", ""))
    else:
        r = next((r for r in reversed(DB["receipts"]) if r["hash"] == args.get("hashMd5Hex", "").upper()
                  and r["company"] in [str(x) for x in acc["companies"]]), None)
        if r is None:
            result = "Arquivo nao encontrado"
        else:
            result = "Recebido em %s; periodo %s a %s; validado em %s; %s" % (
                r["sent"], r["start"], r["end"], r["validated"], "aceito" if r["accepted"] else "rejeitado: " + " ".join(r["errors"]))
    return ('<?xml version="1.0" encoding="utf-8"?><soap:Envelope xmlns:soap="http://schemas.xmlsoap.org/soap/envelope/">'
            '<soap:Body><{0}Response xmlns="http://tempuri.org/"><{0}Result>{1}</{0}Result></{0}Response></soap:Body></soap:Envelope>'
            .format(name, html.escape(result, False)))


class Handler(BaseHTTPRequestHandler):
    def log_message(self, *a):
        pass

    def reply(self, text, ctype="text/html", encoding="utf-7", cookie=None):
        data = text.encode(encoding)
        self.send_response(200)
        self.send_header("Content-Type", ctype)
        self.send_header("Content-Length", str(len(data)))
        if cookie:
            self.send_header("Set-Cookie", "ASPSESSIONID=%s; path=/" % cookie)
        self.end_headers()
        self.wfile.write(data)

    def session(self):
        m = re.search(r"ASPSESSIONID=([0-9a-f]+)", self.headers.get("Cookie", ""))
        if m and m.group(1) in SESSIONS:
            return m.group(1), SESSIONS[m.group(1)], None
        sid = uuid.uuid4().hex
        SESSIONS[sid] = {}
        return sid, SESSIONS[sid], sid

    def do_GET(self):
        self.handle_request({})

    def do_POST(self):
        body = self.rfile.read(int(self.headers.get("Content-Length") or 0))
        if self.path.lower().endswith("sngpc.asmx"):
            with LOCK:
                text = soap(body)
            return self.reply(text, "text/xml; charset=utf-8", "utf-8")
        self.handle_request({k: v[0] for k, v in parse_qs(body.decode("latin-1"), keep_blank_values=True, encoding="latin-1").items()})

    def handle_request(self, q):
        parts = urlsplit(self.path)
        q.update({k: v[0] for k, v in parse_qs(parts.query, keep_blank_values=True, encoding="latin-1").items()})
        path = parts.path
        if path == "/reset":
            # Tests start each case from the data file's state.
            with LOCK:
                load(DATA)
            return self.reply(page("ok"))
        with LOCK:
            sid, sess, new = self.session()
            text = datavisa(path, q) if "/datavisa/" in path else None
            if text is None:
                text = self.sngpc(path, sess, q)
        if text is None:
            self.send_error(404)
        else:
            self.reply(text, cookie=new)

    def sngpc(self, path, sess, q):
        if path.endswith("AcessoPersistir.asp"):
            return login(sess, q)
        if sess.get("account") is None:
            return page("Sess&atilde;o expirada")
        if path.endswith("sngpc_frmEntradaInventarioPesquisa.asp"):
            return search_lookup(q)
        cid = sess.get("company")
        if cid is None:
            return page("Sess&atilde;o expirada")
        if path.endswith("sngpc_frmDadosEmpresa.asp"):
            return company_data(cid)
        if path.endswith("sngpc_frmVisualizaInventario.asp"):
            return view_inventory(cid)
        if path.endswith("sngpc_frmVisualizaLote.asp"):
            return view_lot(cid, q)
        if path.endswith("sngpc_frmEntradaInventario.asp"):
            return edit_post(cid, q) if self.command == "POST" else edit_page(cid, q)
        if path.endswith("sngpc_frmRecibo.asp"):
            return receipts_page(cid, int(q.get("hidAno") or 0), int(q.get("hidMes") or 0))
        if path.endswith("sngpc_frmArquivo.asp"):
            r = next((r for r in DB["receipts"] if r["company"] == cid and r["hash"] == q.get("hash")), None)
            return r["xml"] if r else page("Arquivo n&atilde;o encontrado")
        return None


def load(path):
    with open(path, encoding="utf-8") as f:
        data = json.load(f)
    DB.update({"companies": data["companies"], "accounts": data["accounts"], "substances": data["substances"],
               "products": data["products"], "inventories": data.get("inventories", {}), "receipts": []})
    for inv in DB["inventories"].values():
        inv.setdefault("editing", [])
        for n, item in enumerate(inv["items"], 1):
            item.setdefault("seq", n)
    for f in data.get("files", []):
        acc = next(a for a in DB["accounts"] if a["email"] == f["email"])
        receive(acc, f["xml"], message_hash(f["xml"]), f["sent"])


if __name__ == "__main__":
    DATA = sys.argv[2] if len(sys.argv) > 2 else os.path.join(os.path.dirname(os.path.abspath(__file__)), "anvisa_data.json")
    load(DATA)
    ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1])), Handler).serve_forever()
