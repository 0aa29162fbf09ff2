"""代替（スタブ）：ベンダーの更新サーバーの代わりです。

127.0.0.1 で待ち受ける小さな HTTP プロキシで、どの URL への GET にも、与えられたフォルダの下の同じパスの
ファイルを返します（ないときは 404）。EspVerCheck はインターネット設定のプロキシ経由でここに届きます。
使い方: python3 update_server.py フォルダ ポート
"""
import http.server
import os
import sys
import urllib.parse


class Handler(http.server.BaseHTTPRequestHandler):
    def do_GET(self):
        root = os.path.realpath(self.server.root)
        path = os.path.realpath(os.path.join(root, urllib.parse.unquote(urllib.parse.urlsplit(self.path).path).lstrip("/")))
        if not path.startswith(root + os.sep) or not os.path.isfile(path):
            self.send_error(404)
            return
        with open(path, "rb") as f:
            data = f.read()
        self.send_response(200)
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)


if __name__ == "__main__":
    server = http.server.HTTPServer(("127.0.0.1", int(sys.argv[2])), Handler)
    server.root = sys.argv[1]
    server.serve_forever()
