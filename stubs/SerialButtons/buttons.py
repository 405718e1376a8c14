#!/usr/bin/env python3
"""Stand-in for the hand-held buttons' serial device.

Opens a pseudo-terminal, links its device side under a serial port name that Mono lists
(default /dev/ttyUSB0), then writes each button given on the command line as a line ended by
CR LF, one every --interval seconds, and removes the link at the end.

    buttons.py [--port /dev/ttyUSB0] [--wait 5] [--interval 1] BLACK_CH_1 BLACK_CH_1 GREEN_CH_4

Buttons: BLACK_CH_1, RED_CH_2, YELLOW_CH_3, GREEN_CH_4. BrivaBex must run with
LD_PRELOAD=stubs/SerialButtons/libptyshim.so (built with
gcc -shared -fPIC -o libptyshim.so ptyshim.c -ldl) so that Mono can open the pty as a port.
"""
import argparse
import os
import pty
import sys
import time
import tty


def main():
    ap = argparse.ArgumentParser()
    ap.add_argument("--port", default="/dev/ttyUSB0")
    ap.add_argument("--wait", type=float, default=5, help="seconds before the first button")
    ap.add_argument("--interval", type=float, default=1)
    ap.add_argument("buttons", nargs="*")
    args = ap.parse_args()

    master, slave = pty.openpty()
    tty.setraw(slave)  # keep the CR LF as written
    if os.path.lexists(args.port):
        os.remove(args.port)
    os.symlink(os.ttyname(slave), args.port)
    print("buttons: %s -> %s" % (args.port, os.ttyname(slave)), flush=True)
    try:
        time.sleep(args.wait)
        for button in args.buttons:
            os.write(master, (button + "\r\n").encode("ascii"))
            print("buttons: pressed " + button, flush=True)
            time.sleep(args.interval)
    finally:
        os.remove(args.port)
    return 0


if __name__ == "__main__":
    sys.exit(main())
