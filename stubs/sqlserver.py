# Stand-in for SQL Server: speaks the part of TDS 7.4 that System.Data.SqlClient uses and hands each statement to SQLite.
import os, socket, socketserver, sqlite3, struct, sys


def b_varchar(text):
    return bytes([len(text)]) + text.encode('utf-16le')


def done(status, count=0):
    return struct.pack('<BHHQ', 0xFD, status, 0, count)


def nvarchar(value):
    if value is None:
        return b'\xFF\xFF'
    text = str(value).encode('utf-16le')
    return struct.pack('<H', len(text)) + text


def column(values):
    first = next((v for v in values if v is not None), '')
    if isinstance(first, (int, float)):
        kind, form = (b'\x26', '<q') if float not in map(type, values) else (b'\x6D', '<d')
        return kind + b'\x08', lambda v: b'\0' if v is None else b'\x08' + struct.pack(form, v)
    return b'\xE7\x40\x1F\x09\x04\xD0\x00\x34', nvarchar


class Handler(socketserver.BaseRequestHandler):
    def handle(self):
        body = b''
        while head := self.request.recv(8, socket.MSG_WAITALL):
            body += self.request.recv(struct.unpack('>H', head[2:4])[0] - 8, socket.MSG_WAITALL)
            if head[1] & 1:
                reply, body = self.answer(head[0], body), b''
                for at in range(0, len(reply), 4088):
                    part, last = reply[at:at + 4088], at + 4088 >= len(reply)
                    self.request.sendall(struct.pack('>BBHHBB', 4, last, len(part) + 8, 0, (at // 4088 + 1) % 256, 0) + part)

    def answer(self, kind, body):
        if kind == 0x12:
            return bytes([0, 0, 11, 0, 6, 1, 0, 17, 0, 1, 0xFF, 16, 0, 0, 0, 0, 0, 2])
        if kind == 0x10:
            at, count = struct.unpack('<HH', body[68:72])
            name = body[at:at + 2 * count].decode('utf-16le') or 'master'
            self.db = sqlite3.connect(os.path.join(folder, name + '.db'), isolation_level=None)
            ack = b'\x01\x74\x00\x00\x04' + b_varchar('sqlserver') + bytes(4)
            return b'\xAD' + struct.pack('<H', len(ack)) + ack + done(0)
        try:
            cursor = self.db.execute(body[struct.unpack('<I', body[:4])[0]:].decode('utf-16le'))
        except sqlite3.Error as e:
            message = str(e)
            error = struct.pack('<iBBH', 50000, 1, 16, len(message)) + message.encode('utf-16le')
            error += b_varchar('') * 2 + bytes(4)
            return b'\xAA' + struct.pack('<H', len(error)) + error + done(0x02)
        if not cursor.description:
            return done(0x10, max(cursor.rowcount, 0))
        rows = cursor.fetchall()
        columns = [column([row[i] for row in rows]) for i in range(len(cursor.description))]
        out = b'\x81' + struct.pack('<H', len(columns))
        for (info, _), d in zip(columns, cursor.description):
            out += struct.pack('<IH', 0, 1) + info + b_varchar(d[0])
        for row in rows:
            out += b'\xD1' + b''.join(encode(v) for (_, encode), v in zip(columns, row))
        return out + done(0x10, len(rows))


class Server(socketserver.ThreadingTCPServer):
    daemon_threads = allow_reuse_address = True


port, folder = int(sys.argv[1]), sys.argv[2]
Server(('127.0.0.1', port), Handler).serve_forever()
