#!/usr/bin/env bash
# Stand-in for a desktop and a sound card on a machine that has neither: runs the given command
# on a virtual 1280x720 screen (Xvfb) with a window manager (openbox, which full screen needs),
# with OpenAL Soft's null output as the sound card. Where a display is set, the command runs as
# it is, on that desktop.
set -e
if [ -z "${DISPLAY:-}" ]; then
    export DISPLAY=:${XVFB_DISPLAY:-97}
    Xvfb "$DISPLAY" -screen 0 1280x720x24 -nolisten tcp >/dev/null 2>&1 &
    xvfb=$!
    trap 'kill $openbox $xvfb 2>/dev/null || true' EXIT
    for _ in $(seq 50); do xdpyinfo >/dev/null 2>&1 && break; sleep 0.1; done
    openbox >/dev/null 2>&1 &
    openbox=$!
    export ALSOFT_DRIVERS=${ALSOFT_DRIVERS:-null}
fi
"$@"
