#!/usr/bin/env bash
# Builds the tool, then runs it on stand-in games (stubs/game.sh), each check in a fresh folder.
cd "$(dirname "$0")/.." || exit 1
dotnet build -c Release src || exit 1
out=$PWD/src/bin/Release/net48
export LANG=C.UTF-8 # the tool's error message is Chinese
passed=0 failed=0

# Started from its own folder, as when a user double-clicks it.
tool() { (cd "$1" && MONO_IOMAP=all mono ONIStandaloneInjection.exe); }
game() { mono "$d/OxygenNotIncluded_Data/Managed/Assembly-CSharp-firstpass.dll"; }
draws_test_font() { [ "$(game)" = "$(printf '%s TestFont\n' LoadFontAsset SetArraySizes GenerateTextMesh)" ]; }
# Lays out a game at $d and puts the tool, with a font of the test's own, into folder $1.
setup() { stubs/game.sh "$d" && mkdir -p "$1" && cp -r "$out"/. "$1" && echo TestFont > "$1/font"; }

install() { setup "$d/tool" && tool "$d/tool" && [ -f "$d/OxygenNotIncluded_Data/Managed/ONI.dll" ] && draws_test_font; }
second_run()
{
    install && tool "$d/tool" && draws_test_font &&
    [ 3 = "$(monodis "$d/OxygenNotIncluded_Data/Managed/Assembly-CSharp-firstpass.dll" | grep -c 'OniTanslateCore::LoadFont')" ]
}
beside_the_game() { setup "$d" && tool "$d" && draws_test_font; }
# Started from the game's folder; ONI.dll and font must still come from the tool's.
other_working_folder() { setup "$d/tool" && (cd "$d" && MONO_IOMAP=all mono tool/ONIStandaloneInjection.exe) && draws_test_font; }
no_game() { mkdir "$d/tool" && cp -r "$out"/. "$d/tool" && [ "$(tool "$d/tool")" = 错误.找不到ONI ]; }

for check in install second_run beside_the_game other_working_folder no_game
do
    d=$(mktemp -d)
    if $check; then passed=$((passed + 1)); else failed=$((failed + 1)); echo "FAILED: $check"; fi
    rm -rf "$d"
done
echo "$passed passed, $failed failed"
[ 0 = "$failed" ]
