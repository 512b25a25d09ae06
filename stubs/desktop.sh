#!/usr/bin/env bash
# Stand-in for the Windows desktop that QuietFan lives in, used off Windows only: an X display (Xvfb,
# 1280x800) with a taskbar 40 pixels thick docked at the bottom, top, left or right (the root window's
# _NET_WORKAREA leaves it free, and Debian's trayer is its system tray there), and the screen's DPI (Xft.dpi).
# Runs the command given in it, then ends the display.
# Usage: [TASKBAR=bottom|top|left|right] [DPI=96] stubs/desktop.sh command [args...]
set -e
export TASKBAR=${TASKBAR:-bottom} DPI=${DPI:-96}
case $TASKBAR in
    bottom) workarea=0,0,1280,760 ;;
    top) workarea=0,40,1280,760 ;;
    left) workarea=40,0,1240,800 ;;
    right) workarea=0,0,1240,800 ;;
    *) echo "TASKBAR: bottom, top, left or right" >&2; exit 2 ;;
esac

# RANDR off: with it Mono reports the whole screen as the working area
exec 3< <(Xvfb -displayfd 1 -screen 0 1280x800x24 -extension RANDR -noreset 2>/dev/null)
xvfb=$!
trap 'kill $xvfb $(jobs -p) 2>/dev/null || true' EXIT
read -r number <&3
export DISPLAY=:$number
echo "desktop on DISPLAY=$DISPLAY, taskbar $TASKBAR, $DPI DPI" >&2

xprop -root -f _NET_CURRENT_DESKTOP 32c -set _NET_CURRENT_DESKTOP 0
xprop -root -f _NET_WORKAREA 32c -set _NET_WORKAREA $workarea
echo "Xft.dpi: $DPI" | xrdb -merge
trayer --edge "$TASKBAR" --align right --widthtype request --height 40 --tint 0x303030 --transparent true --alpha 0 >/dev/null 2>&1 &
sleep 1

"$@"
