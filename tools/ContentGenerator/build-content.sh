#!/usr/bin/env bash
# Rebuilds the placeholder content under src/Content, which is committed as built files:
# textures, sprite sheets, effects and audio banks from the generator, fonts from MonoGame's
# content builder (dotnet-mgcb, x64 only).
set -e
cd "$(dirname "$0")/../.."
dotnet run --project tools/ContentGenerator -- src/Content
dotnet tool restore
dotnet mgcb /@:tools/ContentGenerator/Fonts/Fonts.mgcb
