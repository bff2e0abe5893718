#!/usr/bin/env bash
# Lays out a stand-in game folder at $1 (see Engine.cs); needs `dotnet build -c Release src` first.
set -e
data="$1/OxygenNotIncluded_Data"
mkdir -p "$data/Managed" "$data/StreamingAssets"
touch "$1/OxygenNotIncluded.exe"
cp "$(dirname "$0")/bin/Release/net48/Assembly-CSharp-firstpass.dll" "$data/Managed/"
