#!/usr/bin/env python3
"""A plain stand-in of the passport sign-in service, for trying the kit on this machine.

It is not the real passport server. It listens on 127.0.0.1 (port 8085, or the one given as its
argument), reads each SOAP call that the kit's Service proxy sends and answers in the form that
proxy reads back; a GET answers the caller's address as plain text. Accounts, tickets and points
live in memory only. Its answers are not signed: SecurityKey stays empty.
"""
import hashlib
import sys
from http.server import BaseHTTPRequestHandler, HTTPServer
from xml.etree import ElementTree
from xml.sax.saxutils import escape

TEMPURI = '{http://tempuri.org/}'
SOAP = 'http://schemas.xmlsoap.org/soap/envelope/'

user_ids = {}   # account -> user id, numbered in the order accounts first sign in
tickets = {}    # ticket -> account
points = {}     # user id -> total points


def element(name, value):
    if value is None:
        return ''
    return '<%s>%s</%s>' % (name, escape(str(value)), name)


def user_login(args):
    account, password = args.get('account') or '', args.get('password') or ''
    if not password:
        return element('User_LoginResult', '')
    user_ids.setdefault(account, len(user_ids) + 1)
    ticket = hashlib.md5(account.encode('utf-8')).hexdigest()
    tickets[ticket] = account
    return element('User_LoginResult', '') + element('cookie', ticket)


def user_validate_ticket(args):
    account = tickets.get(args.get('ticket'))
    if account is None:
        return ''
    user_id = user_ids[account]
    avatars = ''.join(element('AvatarUrl_%dpx' % size, '/avatars/%d_%d.png' % (user_id, size)) for size in (24, 48, 120))
    return ('<User_ValidateTicketResult>' + element('UserID', user_id) + element('Email', account + '@sso.example') +
            avatars + '<Points>' + element('int', points.get(user_id, 0)) + '</Points></User_ValidateTicketResult>')


def user_update_user_pb(args):
    user_id = int(args['userID'])
    points[user_id] = points.get(user_id, 0) + int(args['point'])
    return element('User_UpdateUserPBResult', '')


def user_real_name_authentic(args):
    authentic = bool(args.get('realName')) and bool(args.get('idNumber'))
    return element('User_RealNameAuthenticResult', 'true' if authentic else 'false')


CALLS = {'User_Login': user_login, 'User_ValidateTicket': user_validate_ticket,
         'User_UpdateUserPB': user_update_user_pb, 'User_RealNameAuthentic': user_real_name_authentic}


class Handler(BaseHTTPRequestHandler):
    protocol_version = 'HTTP/1.1'

    def answer(self, status, content_type, body):
        data = body.encode('utf-8')
        self.send_response(status)
        self.send_header('Content-Type', content_type)
        self.send_header('Content-Length', str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def do_GET(self):
        print('GET', self.path, flush=True)
        self.answer(200, 'text/plain; charset=utf-8', self.client_address[0])

    def do_POST(self):
        envelope = ElementTree.fromstring(self.rfile.read(int(self.headers['Content-Length'])))
        call = envelope.find('{%s}Body' % SOAP)[0]
        name = call.tag[len(TEMPURI):]
        args = {child.tag[len(TEMPURI):]: child.text for child in call}
        head = envelope.find('{%s}Header/%sClientInfoHead' % (SOAP, TEMPURI))
        client_id = head.findtext(TEMPURI + 'ClientID') if head is not None else None
        access_key = head.findtext(TEMPURI + 'AccessKey') if head is not None else None
        print('%s ClientID=%s AccessKey=%s' % (name, client_id, access_key), flush=True)
        if name not in CALLS:
            self.answer(500, 'text/plain; charset=utf-8', 'unknown call ' + name)
            return
        self.answer(200, 'text/xml; charset=utf-8',
                    '<?xml version="1.0" encoding="utf-8"?><soap:Envelope xmlns:soap="%s"><soap:Body>'
                    '<%sResponse xmlns="http://tempuri.org/">%s</%sResponse></soap:Body></soap:Envelope>'
                    % (SOAP, name, CALLS[name](args), name))

    def log_message(self, format, *args):
        pass


if __name__ == '__main__':
    port = int(sys.argv[1]) if len(sys.argv) > 1 else 8085
    HTTPServer(('127.0.0.1', port), Handler).serve_forever()
