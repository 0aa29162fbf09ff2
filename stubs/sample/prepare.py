"""サンプル：インストール先を用意し、EspVerCheck が読むレジストリ（Mono のレジストリファイル）を設定する。

使い方: python3 prepare.py インストール先 更新サーバーのポート
- インストール先に ESWX.DLL（代替）、DB/*.DSL、db/<DB名>.MDB（db.sql から作る SQLite）、WizTxt/、SKP/、本体の exe を置く。
  環境変数 ESP_SAMPLE_UPDATED=1 のときは updated.sql も実行する（すべて最新の状態）。
- HKEY_LOCAL_MACHINE\\SOFTWARE\\<製品名>\\<年度> の InstallPath にインストール先を設定する。
- HKEY_CURRENT_USER の Internet Settings に、プロキシ 127.0.0.1:ポート を設定する。
"""
import os
import shutil
import sqlite3
import sys
import xml.etree.ElementTree as ET

SAMPLE = os.path.dirname(os.path.abspath(__file__))
MACHINE = "/etc/mono/registry/LocalMachine"
USER = os.path.expanduser("~/.mono/registry/CurrentUser")


def set_values(root, key, values):
    """Mono のレジストリ（キーごとのフォルダと values.xml）に値を書く。既存の値は残す。"""
    folder = os.path.join(root, *key.lower().split("\\"))
    os.makedirs(folder, exist_ok=True)
    path = os.path.join(folder, "values.xml")
    tree = ET.parse(path).getroot() if os.path.exists(path) else ET.Element("values")
    for name, (kind, value) in values.items():
        for old in [v for v in tree if v.get("name") == name]:
            tree.remove(old)
        ET.SubElement(tree, "value", name=name, type=kind).text = str(value)
    ET.ElementTree(tree).write(path, encoding="utf-8")


def main(install, port):
    install = os.path.abspath(install)
    shutil.rmtree(install, ignore_errors=True)
    for name in ("DB", "WizTxt", "SKP"):
        shutil.copytree(os.path.join(SAMPLE, name), os.path.join(install, name))
    shutil.copy(os.path.join(SAMPLE, "ESWX.DLL"), install)
    with open(os.path.join(SAMPLE, "ESWX.DLL"), encoding="utf-8") as f:
        db_name = f.readline().strip()
    os.makedirs(os.path.join(install, "db"))
    scripts = ["db.sql"] + (["updated.sql"] if os.environ.get("ESP_SAMPLE_UPDATED") == "1" else [])
    with sqlite3.connect(os.path.join(install, "db", db_name + ".MDB")) as con:
        for script in scripts:
            with open(os.path.join(SAMPLE, script), encoding="utf-8") as f:
                con.executescript(f.read())
    pg = ET.parse(os.path.join(SAMPLE, "sekisan", "EspVerInfo.xml")).getroot().find("Pg")
    shutil.copy(os.path.join(SAMPLE, "ESP", "bin", "ESP.dll"), os.path.join(install, pg.get("ExeName")))
    year = pg.get("Year")
    for product in (pg.get("ProductName"), "最新版 ESCON Plus " + year):
        set_values(MACHINE, "SOFTWARE\\" + product + "\\" + year, {"InstallPath": ("string", install)})
    set_values(USER, "Software\\Microsoft\\Windows\\CurrentVersion\\Internet Settings",
               {"ProxyEnable": ("int", 1), "ProxyServer": ("string", "127.0.0.1:" + port)})


if __name__ == "__main__":
    main(sys.argv[1], sys.argv[2])
