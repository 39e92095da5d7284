#!/usr/bin/env bash
# Installs from Debian what the build, the tests and the game need (run as root; safe to run again).
set -euo pipefail
packages=(xvfb xauth libsdl2-2.0-0 libopenal-dev libgl1-mesa-dri
          libfreeimage-dev libfreetype-dev fontconfig fonts-dejavu-core ffmpeg)
missing=()
for p in "${packages[@]}"; do
    dpkg-query -W -f='${Status}' "$p" 2>/dev/null | grep -q "ok installed" || missing+=("$p")
done
if [ ${#missing[@]} -gt 0 ]; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y --no-install-recommends "${missing[@]}"
fi
# The content builder runs its sound tools by these names from PATH; Debian's ffmpeg does the work.
ln -sf "$(command -v ffmpeg)" /usr/local/bin/mgcb-ffmpeg
ln -sf "$(command -v ffprobe)" /usr/local/bin/mgcb-ffprobe
