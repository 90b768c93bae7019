#!/usr/bin/env python3
# Stand-in for SQL Server, not a real one: it speaks the part of TDS that the page's SqlClient uses
# (pre-login without encryption, login, RPC calls with Int and NVarChar parameters) on 127.0.0.1:1433,
# and runs the project's own App_Data/HRMOD.sql in an in-memory sqlite3 database.
import os, re, socketserver, sqlite3, struct, threading

SCHEMA = os.path.join(os.path.dirname(os.path.abspath(__file__)), '..', 'App_Data', 'HRMOD.sql')
COLLATION = bytes.fromhex('0904d00034')
db = sqlite3.connect(':memory:', check_same_thread=False)
lock = threading.Lock()
procedures = {}


def load(path):
    batches = re.split(r'(?im)^\s*GO\s*$', open(path, encoding='utf-8').read())
    for batch in batches:
        proc = re.search(r'^\s*CREATE\s+PROC(?:EDURE)?\s+(\w+).*?\bAS\b(.*)', batch, re.I | re.S | re.M)
        if proc:
            procedures[proc.group(1).lower()] = proc.group(2)
        elif batch.strip():
            db.executescript(batch)


def ucs2(text, width):
    data = text.encode('utf-16-le')
    return struct.pack('<B' if width == 1 else '<H', len(text)) + data


def done(status=0, count=0):
    return struct.pack('<BHHQ', 0xFD, status, 0, count)


def error(number, message, proc=''):
    body = struct.pack('<iBB', number, 1, 16) + ucs2(message, 2) + ucs2('sqlserver.py', 1) + ucs2(proc, 1)
    body += struct.pack('<i', 1)
    return struct.pack('<BH', 0xAA, len(body)) + body + done(2)


def login_ack():
    envchange = b'\xE3' + struct.pack('<H', 8) + b'\x07\x05' + COLLATION + b'\x00'
    body = b'\x01' + bytes.fromhex('74000004') + ucs2('sqlserver.py', 1) + bytes(4)
    return envchange + struct.pack('<BH', 0xAD, len(body)) + body + done()


def read_rpc(data):
    pos = struct.unpack_from('<I', data)[0]
    length = struct.unpack_from('<H', data, pos)[0]
    name = data[pos + 2:pos + 2 + 2 * length].decode('utf-16-le')
    pos += 2 + 2 * length + 2
    params = {}
    while pos < len(data):
        length = data[pos]
        key = data[pos + 1:pos + 1 + 2 * length].decode('utf-16-le').lstrip('@')
        pos += 1 + 2 * length + 1
        kind = data[pos]
        if kind == 0x26:
            size = data[pos + 2]
            params[key] = int.from_bytes(data[pos + 3:pos + 3 + size], 'little', signed=True) if size else None
            pos += 3 + size
        elif kind == 0xE7:
            size = struct.unpack_from('<H', data, pos + 8)[0]
            params[key] = None if size == 0xFFFF else data[pos + 10:pos + 10 + size].decode('utf-16-le')
            pos += 10 + (0 if size == 0xFFFF else size)
        else:
            raise ValueError('parameter @%s has a type that the stand-in does not read: 0x%02X' % (key, kind))
    return name, params


def column(values):
    sample = next((v for v in values if v is not None), '')
    if isinstance(sample, int):
        wide = any(v is not None and not -2**31 <= v < 2**31 for v in values)
        return (b'\x26\x08', 'q') if wide else (b'\x26\x04', 'i')
    if isinstance(sample, float):
        return b'\x6D\x08', 'd'
    return b'\xE7\x40\x1F' + COLLATION, None


def result(cursor):
    rows = cursor.fetchall()
    if cursor.description is None:
        return done()
    types = [column([row[i] for row in rows]) for i in range(len(cursor.description))]
    out = struct.pack('<BH', 0x81, len(types))
    for (info, _), desc in zip(types, cursor.description):
        out += struct.pack('<IH', 0, 1) + info + ucs2(desc[0], 1)
    for row in rows:
        out += b'\xD1'
        for (_, fmt), value in zip(types, row):
            if value is None:
                out += b'\xFF\xFF' if fmt is None else b'\x00'
            elif fmt is None:
                text = str(value).encode('utf-16-le')
                out += struct.pack('<H', len(text)) + text
            else:
                out += struct.pack('<B' + fmt, struct.calcsize(fmt), value)
    return out + done(0x10, len(rows))


def call(data):
    try:
        name, params = read_rpc(data)
    except (ValueError, struct.error, IndexError, UnicodeDecodeError) as e:
        return error(8009, 'The RPC request is not understood: %s' % e)
    body = procedures.get(name.lower())
    if body is None:
        return error(2812, "Could not find stored procedure '%s'." % name, name)
    try:
        with lock:
            return result(db.execute(body, params))
    except sqlite3.Error as e:
        return error(50000, str(e), name)


class Connection(socketserver.BaseRequestHandler):
    def message(self):
        data = b''
        while True:
            header = self.read(8)
            if header is None:
                return None, None
            kind, status, length = header[0], header[1], struct.unpack('>H', header[2:4])[0]
            data += self.read(length - 8) or b''
            if status & 1:
                return kind, data

    def read(self, size):
        data = b''
        while len(data) < size:
            part = self.request.recv(size - len(data))
            if not part:
                return None
            data += part
        return data

    def send(self, data):
        packet_id = 1
        while True:
            chunk, data = data[:4088], data[4088:]
            self.request.sendall(struct.pack('>BBHHBB', 4, 0 if data else 1, len(chunk) + 8, 0, packet_id, 0) + chunk)
            if not data:
                return
            packet_id = packet_id % 255 + 1

    def handle(self):
        while True:
            kind, data = self.message()
            if kind is None:
                return
            if kind == 0x12:
                self.send(bytes.fromhex('0100060001FF02'))
            elif kind == 0x10:
                self.send(login_ack())
            elif kind == 0x03:
                self.send(call(data))
            else:
                self.send(error(8009, 'The stand-in answers RPC calls only, not messages of type 0x%02X.' % kind))


if __name__ == '__main__':
    load(SCHEMA)
    socketserver.ThreadingTCPServer.allow_reuse_address = True
    socketserver.ThreadingTCPServer.daemon_threads = True
    with socketserver.ThreadingTCPServer(('127.0.0.1', 1433), Connection) as server:
        server.serve_forever()
