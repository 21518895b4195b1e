#!/usr/bin/env bash
# Start command: builds everything, lays out a content folder for the game server stand-in, starts
# it, writes the registry values that the game's installer writes, and starts the launcher from its
# output folder as a user does. The server stays up until this script is stopped.
# Usage: stubs/start.sh [maintenance]     (on a machine without a screen: xvfb-run -a stubs/start.sh)
# PORT sets the server's loopback port (default 18080).
set -euo pipefail
root=$(cd "$(dirname "$0")/.." && pwd)
port=${PORT:-18080}
dotnet build "$root/IxvaNia.slnx" -nologo -v q -clp:ErrorsOnly

launcher_out=$root/src/IxvaNia/bin/Debug/net48
updater_out=$root/src/IxvaNiaUpdater/bin/Debug/net48
work=$(mktemp -d /tmp/launcher-run.XXXXXX)
content=$work/content
mkdir -p "$content/GameClientFiles/Content" "$work/install"
cp -r "$launcher_out" "$content/GameLauncherFiles"
cp -r "$updater_out" "$content/GameLauncherUpdaterFiles"
cp "$root"/stubs/GameClient/bin/Debug/net48/ELBEVEL.exe* "$content/GameClientFiles/"
head -c 262144 /dev/urandom > "$content/GameClientFiles/Content/GameData.pak"

mono "$root/stubs/GameServer/bin/Debug/net48/GameServer.exe" "$port" "$content" "${1:-}" &
server=$!
trap 'kill $server 2>/dev/null' EXIT

# What the installer does: the current user's registry key of the game (Mono keeps it in files).
key=~/.mono/registry/CurrentUser/software/quavonex/stellafantasy
mkdir -p "$key"
cat > "$key/values.xml" <<XML
<values>
<value name="InstallPath" type="string">$work/install</value>
<value name="Language" type="string">English</value>
<value name="RemoteNotificationAddress" type="string">http://127.0.0.1:$port/notification</value>
<value name="RemoteRouterAddress" type="string">http://127.0.0.1:$port/router</value>
</values>
XML

echo "Install folder: $work/install"
export MONO_IOMAP=all LD_LIBRARY_PATH=$root/stubs/user32/bin${LD_LIBRARY_PATH:+:$LD_LIBRARY_PATH}
export FONTCONFIG_FILE=$root/stubs/fonts.conf
cd "$launcher_out"
mono StellaFantasyLauncher.exe
wait $server
