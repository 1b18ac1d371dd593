#!/bin/bash
# Stand-in for the launcher's download site: packs the built start as the update, whose version is $1,
# and serves LauncherVersion.zip and Launcher.zip on 127.0.0.1:8000.
set -e
build=$(cd "$(dirname "$0")/../example/bin/Debug/net48" && pwd)
site=$(mktemp -d)
cd "$site"
mkdir -p VelraRix-main VelraRix-Test/RMLauncher_Data
echo "$1" > VelraRix-main/LauncherVersion.txt
cp "$build/RMLauncher.exe" VelraRix-Test/
(cd "$build" && python3 -m zipfile -c "$site/VelraRix-Test/UnityDll.zip" *.dll)
touch sharedassets0.assets.resS
python3 -m zipfile -c VelraRix-Test/RMLauncher_Data/sharedassets0.assets.resS.zip sharedassets0.assets.resS
python3 -m zipfile -c LauncherVersion.zip VelraRix-main
python3 -m zipfile -c Launcher.zip VelraRix-Test
exec python3 -m http.server 8000 --bind 127.0.0.1
