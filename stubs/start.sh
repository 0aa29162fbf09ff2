#!/usr/bin/env bash
# EspVerCheck をこの環境で起動する：ビルドし、サンプルのインストール（stubs/sample/prepare.py）とレジストリを用意し、
# 更新サーバーの代替（stubs/update_server.py）を起動して、mono で EspVerCheck.exe を実行する（終了時にサーバーを止める）。
# 引数はそのまま渡す。なし：単独起動。「本体のバージョン ウィンドウハンドル番号」：本体からの起動。
# 環境変数：ESP_INSTALL（インストール先）、ESP_PORT（サーバーのポート）、ESP_SAMPLE_UPDATED=1（すべて最新のDB）
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build EspVerCheck/EspVerCheck.csproj -v q -nologo >/dev/null
dotnet build stubs/sample/ESP/ESP.csproj -v q -nologo >/dev/null
PORT=${ESP_PORT:-8765}
python3 stubs/sample/prepare.py "${ESP_INSTALL:-/tmp/espvercheck-install}" "$PORT"
python3 stubs/update_server.py stubs/sample "$PORT" 2>/dev/null &
SERVER=$!
trap 'kill $SERVER' EXIT
until (exec 3<>"/dev/tcp/127.0.0.1/$PORT") 2>/dev/null; do kill -0 $SERVER; sleep 0.2; done
export MONO_IOMAP=all
if [ -n "${DISPLAY:-}" ]; then
	mono EspVerCheck/bin/Debug/net48/EspVerCheck.exe "$@"
else
	xvfb-run -a mono EspVerCheck/bin/Debug/net48/EspVerCheck.exe "$@"
fi
