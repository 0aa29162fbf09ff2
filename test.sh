#!/usr/bin/env bash
# すべて（両パーツ・代替部品・例・テスト）をビルドし、全テストを Mono と Xvfb で実行する
set -euo pipefail
cd "$(dirname "$0")"
dotnet build tests/Tests.csproj -nologo -v q
PACKAGES=$(dotnet nuget locals global-packages --list | sed 's/^global-packages: //')
LOG=$(mktemp)
status=0
MONO_IOMAP=all xvfb-run -a mono "$PACKAGES/nunit.consolerunner/3.16.3/tools/nunit3-console.exe" tests/bin/Debug/net48/Tests.dll --noresult | tee "$LOG" || status=$?
sed -n 's/^ *Test Count: [0-9]*, Passed: \([0-9]*\), Failed: \([0-9]*\).*/\1 passed, \2 failed/p' "$LOG"
rm -f "$LOG"
exit $status
